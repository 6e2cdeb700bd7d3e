/*
 * Runs a fuel-burning lighter. Right mouse or Ctrl flips the lid, and Shift or the scroll wheel
 * strikes the flint, which can light the flame. While lit, fuel burns one unit per second, scaling
 * flame speed and light intensity. Warning clips play once each at half, quarter and near-empty
 * fuel. The last one starts a coroutine that kills the nearest Health on this object or a parent.
 * Each Update reads the lid toggle, then the strike, then the burn, in that order.
 */
using UnityEngine;
using System.Collections;

public class Flash : MonoBehaviour
{

    public AudioCollection sounds;
    public AudioCollection lidSounds;
    public AudioClip halfFuel;
    public AudioClip quartFuel;
    public AudioClip noFuel;

    //settings
    float lighterFail = 0.33f;
    float lightIntensity = 1.5f;
    /// <summary>
    /// Minimum seconds between flint strikes.
    /// </summary>
    float flintRate = 0.4f;

    //vars
    float maxFuel = 300f; //seconds
    /// <summary>
    /// Seconds of burn left. fuelRemaining divides it by maxFuel to give a 0..1 ratio.
    /// </summary>
    float fuelLeft = 300f; //sec
    bool lighterIsOpen = true;
    bool lighterIsOn;
    float flintCooldown = 0f;

    //components
    ParticleSystem flame1;
    ParticleSystem flame2;
    ParticleSystem sparks;
    /// <summary>
    /// Base start speeds kept in Start, so scaling each frame never compounds.
    /// </summary>
    float flame1Speed;
    float flame2Speed;

    void Start()
    {
        flame1 = transform.Find("LightFlame").GetComponent<ParticleSystem>();
        flame2 = transform.Find("LightFlameInner").GetComponent<ParticleSystem>();
        sparks = transform.Find("Sparks").GetComponent<ParticleSystem>();
        flame1Speed = flame1.startSpeed;
        flame2Speed = flame2.startSpeed;
    }

    void FlameOn(bool on)
    {
        if (on) {
            Debug.Log("FlameOn");
            flame1.Play();
            flame2.Play();
        } else {
            flame1.Stop();
            // Clear removes particles already emitted, so the flame vanishes at once instead of
            // fading.
            flame1.Clear();
            flame2.Stop();
            flame2.Clear();
        }
    }

    void DoSpark()
    {
        sparks.Play();
    }

    float fuelRemaining()
    {
        return fuelLeft/maxFuel;
    }

    private void UpdateFlameHeight()
    {
        // At half fuel the flame particles start at half their base speed, which makes a shorter
        // flame.
        flame1.startSpeed = flame1Speed*fuelRemaining();
        flame2.startSpeed = flame2Speed*fuelRemaining();
    }

    void Update ()
    {

        UpdateFlameHeight();

        flintCooldown -= Time.deltaTime;

        if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) {
            lighterIsOpen = !lighterIsOpen;
            if (lighterIsOpen)
            {
                transform.parent.GetComponent<Animator>().SetTrigger("opening");
                lidSounds.PlayNext(audio);
            }
            else
            {
                transform.parent.GetComponent<Animator>().SetTrigger("closing");
                lidSounds.PlayNext(audio);
            }
        }

        // A closed lid always puts the flame out. It stays out until a later successful strike.
        if (!lighterIsOpen)
            lighterIsOn = false;

        if (flintCooldown<=0f && 
            (Input.GetKey(KeyCode.LeftShift) ||
            Input.GetKey(KeyCode.RightShift) ||
            Input.GetAxis("Mouse ScrollWheel")>0f ||
            Input.GetAxis("Mouse ScrollWheel")<0f))
        {
            Debug.Log("Sparking flint.");
            // Striking with the lid closed opens it first (without a lid sound), so a strike is
            // never blocked by the lid.
            if (!lighterIsOpen)
            {
                lighterIsOpen = true;
                transform.parent.GetComponent<Animator>().SetTrigger("opening");
            }
            sounds.PlayNext(audio);
            flintCooldown=flintRate;
            DoSpark();

            // Random values above lighterFail light the flame, so about two strikes in three
            // succeed. Every strike still sparks and resets the cooldown.
            if (lighterIsOpen && UnityEngine.Random.Range(0f,1f)>lighterFail) {
                Debug.Log("Lighter is lit!.");
                lighterIsOn = true;
            }

        }

        if (lighterIsOn) {
            fuelLeft -= Time.deltaTime;

            // Each warning clip is nulled after it plays, so it sounds only once. Each one takes
            // over the same source as the clip.
            if (fuelRemaining() < 0.5f && halfFuel != null)
            {
                audio.clip = halfFuel;
                audio.Play();
                halfFuel = null;
            }
            if (fuelRemaining() < 0.25f && quartFuel != null)
            {
                audio.clip = quartFuel;
                audio.Play();
                quartFuel = null;
            }
            // Nulling noFuel also guarantees OutOfGas is started only once.
            if (fuelRemaining() <= 0.05f && noFuel != null)
            {
                audio.clip = noFuel;
                audio.Play();
                noFuel = null;
                StartCoroutine(OutOfGas());
            }

            // The light's enabled state doubles as the flame-visible flag, so FlameOn runs only on
            // a change.
            if (!light.enabled) {
                FlameOn(true);
                light.enabled=true;
            }
            // Intensity wobbles by ±0.1 around lightIntensity and scales with fuel. At full fuel
            // it ranges 1.4–1.6, and at half fuel 0.7–0.8.
            light.intensity = (Mathf.Sin(Time.timeSinceLevelLoad*10f)/10f + lightIntensity) * fuelRemaining();
        } else {
            if (light.enabled) {
                FlameOn(false);
                light.enabled=false;
            }
        }
    }

    IEnumerator OutOfGas()
    {
        Debug.LogError("OutOfGas!!!");
        // Six seconds pass between the empty warning and death.
        yield return new WaitForSeconds(6);
        Health h = GetComponent<Health>();
        Transform t = transform;
        // Walks up the parent chain until a Health is found.
        while(h==null) {
            t = t.parent;
            h = t.GetComponent<Health>();
        }
        // 10000 damage kills any Health with up to that many hit points.
        h.TakeDamage(10000f);
    }
}
