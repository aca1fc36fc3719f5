using UnityEngine;

public class Syckening : MonoBehaviour
{
    Renderer rend;
    Material syck;

    public Color color;

    //set to 128 when in the game scene
    private float songBpm = 128;
    public float secPerBeat;
    public float songPosition;
    public float songPositionInBeats;
    public float dspSongTime;

    public float firstBeatOffset;

    //number of beats to count until a loop is complete
    private float beatsPerLoop= 1f;
    //how many loops have been completed
    public int completedLoops;
    //position in beats within the current loop
    public float loopPositionInBeats;
    //position in analog mode between 0-1
    public float loopPositionInAnalog;


    void Start()
    {

        //rendered material from which we can adjust _EmissionColor to make it glow
        rend = GetComponent<Renderer>();
        // .material gives this renderer its own copy, so the glow changes only this object.
        syck = rend.material;
        // At 128 BPM a beat is 60/128 ≈ 0.469 s.
        secPerBeat = 60f / songBpm;

        // Starting below zero delays the first beat by firstBeatOffset seconds.
        songPosition -= firstBeatOffset;

    }

    void Update()
    {

        songPosition += Time.deltaTime;
        songPositionInBeats = songPosition / secPerBeat;

        // Counts at most one completed loop per frame.
        if (songPositionInBeats >= (completedLoops + 1) * beatsPerLoop)
        {
            completedLoops++;
        }

        //calculate the position in beats
        loopPositionInBeats = songPositionInBeats - (completedLoops * beatsPerLoop);

        //calculate the position in analog mode
        loopPositionInAnalog = loopPositionInBeats / beatsPerLoop;

        //loopPositionInAnalog gives values between 0-1
        //its cube is flipped and scaled, so the glow starts bright at each beat
        //and then slowly fades away towards the next one
        float scaling = (1 - Mathf.Pow(loopPositionInAnalog, 3)) * 2 + 1;

        // Scaling is 3 on the beat and falls toward 1 before the next. Halfway it is (1−0.125)·2+1
        // = 2.75.
        syck.SetColor("_EmissionColor", color * scaling);

    }
}
