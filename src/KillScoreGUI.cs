/*
 * Shows floating kill scores from a pool of three KillText instances created in Start. ShowScore
 * reuses the first inactive one, placing it at startingPoint with the new value. Update
 * deactivates each one whose fade has finished so it can be reused. When all three are still
 * showing, a new score is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using InfiniteRunner.InfiniteGenerator;
using InfiniteRunner.InfiniteObjects;

// This class responds to events sent from the game
// (such as "player scored") and updates the screen accordingly
public class KillScoreGUI : MonoBehaviour
{
    static KillScoreGUI instance;
    public KillText killTextMeshPrefab;
    public Vector3 startingPoint;

    List<KillText> textPool = new List<KillText>();

    public static KillScoreGUI Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Destroy(this) removes only the duplicate component, leaving its GameObject in place.
    /// </summary>
    void Awake()
    {
        // there should only ever be one score screen instantiated at a time
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void Start()
    {
        for (int i = 0; i < 3; i++)
        {
            KillText text = Instantiate(killTextMeshPrefab);
            textPool.Add(text);
        }
    }

    void Update()
    {
        foreach(KillText text in textPool)
        {
            if(text.DoneShowing)
            {
                text.gameObject.SetActive(false);
            }
        }
    }

    public void ShowScore(int score)
    {
        if (textPool.Count <= 0)
            return;

        KillText text = null;

        // Activity serves as the free flag: Update clears it once the text is done, so a text is
        // reused only after it has faded out.
        foreach(KillText t in textPool)
        {
            if(t.gameObject.activeSelf == false)
            {
                text = t;

                text.gameObject.SetActive(true);
                text.transform.position = startingPoint;
                text.Reset(score.ToString());

                break;
            }
        }

        if (text == null)
            return;
    }
}
