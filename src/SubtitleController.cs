/*
 * Shows timed subtitle lines for the player and for an NPC on two child Text elements, and keeps
 * the player's line shaking. Awake finds both Texts by name and records where the player text
 * starts. Both public setters go through setSubtitle, which writes the line and restarts that
 * Text's clear timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubtitleController : MonoBehaviour
{
    private Text playerSubtitleText;
    private Text npcSubtitleText;
    private Vector3 originalPlayerSubtitlePosition;
    private int shakeI;
    /// <summary>
    /// Holds the pending clear coroutine for each Text, so a new subtitle can stop the old timer.
    /// </summary>
    private readonly Dictionary<Text, IEnumerator> deleteTimers = new Dictionary<Text, IEnumerator>();

    private void Awake()
    {
        Text[] texts = GetComponentsInChildren<Text>();
        playerSubtitleText = Array.Find(texts, text => text.name == "PlayerSubtitles");
        npcSubtitleText = Array.Find(texts, text => text.name == "NPCSubtitles");
        originalPlayerSubtitlePosition = playerSubtitleText.transform.position;
    }

    public void setNPCSubtitle(string subtitle, float seconds)
    {
        setSubtitle(subtitle, npcSubtitleText, seconds);
    }

    public void setPlayerSubtitle(string subtitle, float seconds)
    {
        setSubtitle(subtitle, playerSubtitleText, seconds);
    }

    private void setSubtitle(string subtitle, Text text, float seconds)
    {
        text.text = "- " + subtitle;
        // Stopping the earlier timer keeps it from blanking a newer line. For example, a 3-second
        // line replaced after 1 second would otherwise vanish 2 seconds into the new one.
        if (deleteTimers.TryGetValue(text, out IEnumerator earlierTimer))
        {
            StopCoroutine(earlierTimer);
        }
        deleteTimers[text] = deleteSubtitleAfter(seconds, text);
        StartCoroutine(deleteTimers[text]);
    }

    IEnumerator deleteSubtitleAfter(float seconds, Text text)
    {
        yield return new WaitForSeconds(seconds);
        text.text = "";
    }

    private void FixedUpdate()
    {
        shakeI++;
        // Only even counts pass, so the shake runs on every second FixedUpdate.
        if (shakeI % 2 == 0)
        {
            randomlyShakePlayerText();
        }
    }

    private void randomlyShakePlayerText()
    {
        float shakeAmount = 5f;
        // Offsets are measured from the stored origin each time, so the text jitters within ±5
        // units instead of drifting away.
        Vector3 shakePosition = new Vector3(originalPlayerSubtitlePosition.x + UnityEngine.Random.Range(-shakeAmount, shakeAmount),
            originalPlayerSubtitlePosition.y + UnityEngine.Random.Range(-shakeAmount, shakeAmount),
            originalPlayerSubtitlePosition.z + UnityEngine.Random.Range(-shakeAmount, shakeAmount));
        playerSubtitleText.transform.position = shakePosition;
        playerSubtitleText.transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-3f, 3f));
    }
}
