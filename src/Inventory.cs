/*
 * Holds a static name-to-count flag table, recreated empty whenever Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{

    public static Dictionary<string, int> flags;

    void Start()
    {
        flags = new Dictionary<string, int>();
    }
}
