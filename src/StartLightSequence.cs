/*
 * Steps a RawImage through the light textures and plays honk[0] at each change. The first change
 * comes after 2 seconds, then one per second. After the last texture, LightsOff waits 1 second,
 * shows the first texture and plays honk[1]. It then sets sequenceComplete, which releases the
 * cars in PlayerCarMovement, and hides the image 2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartLightSequence : MonoBehaviour
{
    public Texture[] Lights;
    public int i;
    RawImage raw;
    float startTime = 5;

    public bool sequenceComplete;
    public AudioClip[] honk;
    // Use this for initialization
    void Start()
    {
        raw = GetComponent<RawImage>();
        raw.texture = Lights[i];

        // With one texture, or i already at the last one, no repeating call is scheduled and
        // sequenceComplete is never set.
        if (i < Lights.Length - 1)
        {
            InvokeRepeating("ChangeLights", 2.0f, 1.0f);
        }

    }
    // Update is called once per frame
    void Update()
    {

    }
    void ChangeLights()
    {
        var audio = GetComponent<AudioSource>();
        audio.clip = honk[0];
        if (i < Lights.Length - 1)
        {
            i++;
            raw.texture = Lights[i];
            audio.Play();
        }

        // With four textures and i starting at 0, changes at 2, 3 and 4 seconds reach index 3. The
        // race then starts at 5 seconds.
        if (i == Lights.Length - 1)
        {
            CancelInvoke("ChangeLights");
            StartCoroutine("LightsOff");
            
        }
    }
    IEnumerator LightsOff()
    {
       
        
        yield return new WaitForSeconds(1);
        var audio = GetComponent<AudioSource>();
        audio.clip = honk[1];
        raw.texture = Lights[0];
        
        audio.Play();
        sequenceComplete = true;
        CancelInvoke("ChangeLights");
        yield return new WaitForSeconds(2);
        raw.enabled = false;
    }


}
