/*
 * Shows a loading overlay whose two labels cycle through localized tips. The top label gets a
 * random tip on a timer, and the bottom label steps through sub-tips in order unless an important
 * message overrides it. ShowLoading fills both labels at once and then schedules the repeats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundTextureScript : MonoBehaviour
{
    public GameObject m_LoadingGroup;

    public float m_MessageChangeInterval;

    public float m_BottomMessageChangeInterval;

    private List<Tip> m_sMessages;

    private List<SubTip> m_sBottomMesseges;

    public UILabel m_LoadingMessage;

    public UILabel m_BottomMessage;

    private int m_BottomTipIndex;

    public string m_ImportantBottomMessage;

    private void Start()
    {
        m_sMessages = LoadingTips.Tips;
        m_sBottomMesseges = LoadingTips.SubTips;

        m_BottomTipIndex = 0;
    }

    public void ShowLoading()
    {
        m_LoadingGroup.SetActive(true);

        ChangeMessage();
        ChangeBottomMessage();

        // InvokeRepeating finds these methods by name, so renaming either one stops the cycling.
        // If this runs before Start, both lists are still null and each method returns early.
        this.InvokeRepeating("ChangeMessage", this.m_MessageChangeInterval, this.m_MessageChangeInterval);
        this.InvokeRepeating("ChangeBottomMessage", this.m_BottomMessageChangeInterval, this.m_BottomMessageChangeInterval);
    }

    private void ChangeMessage()
    {
        if (this.m_sMessages == null || this.m_sMessages.Count == 0) {
            return;
        }

        // A new generator, seeded with the current millisecond (0–999), is made on each call, so
        // the same tip can appear twice in a row.
        System.Random randomGenerator = new System.Random(DateTime.Now.Millisecond);
        int nextInt = randomGenerator.Next(0, this.m_sMessages.Count);
        this.m_LoadingMessage.text = ScriptLocalization.Get(this.m_sMessages[nextInt].Message);
    }

    private void ChangeBottomMessage()
    {
        if (this.m_sBottomMesseges == null || this.m_sBottomMesseges.Count == 0)
        {
            return;
        }

        // The index moves forward before it is used. With three sub-tips, the calls show 1, 2, 0,
        // 1 and so on; with one sub-tip, the index wraps straight back to 0.
        this.m_BottomTipIndex++;

        if (this.m_BottomTipIndex >= this.m_sBottomMesseges.Count)
        {
            this.m_BottomTipIndex = 0;
        }

        if (string.IsNullOrEmpty(this.m_ImportantBottomMessage))
        {
            this.m_BottomMessage.text = ScriptLocalization.Get(this.m_sBottomMesseges[this.m_BottomTipIndex].Message);
        }
        else
        {
            this.m_BottomMessage.text = ScriptLocalization.Get(this.m_ImportantBottomMessage);
        }
    }
}
