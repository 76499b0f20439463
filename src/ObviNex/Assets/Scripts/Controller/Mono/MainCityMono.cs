/*
 * Each frame, places a level label over every hero whose NPC the main role can find, pairing
 * labels and heroes by list index. Init hides all labels and stores both lists, and Update does
 * nothing until Init has run. A label is shown only once its NPC is found, then moved to the
 * screen position of the hero's head child and switched to a max marker from level 60 on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainCityMono : IMonoBase
{
    private List<Transform> mLabels;
    private List<Transform> mHeros;
    private bool mInited = false;

    public void Init(List<Transform> labels,List<Transform> heros)
    {
        for (int i=0;i<labels.Count; i++)
        {
            labels[i].gameObject.SetActive(false);
        }

        mLabels = labels;
        mHeros = heros;

        mInited = true;
    }

    public override void Update()
    {
        base.Update();
        if (mInited == false)
        {
            return;
        }

        for (int i=0;i<mHeros.Count; i++)
        {
            if (mHeros[i] == null)
            {
                continue;
            }

            // Heroes whose names contain "left" are skipped. Any other name must be a whole
            // number, or int.Parse throws and the rest of this frame's loop is lost.
            if (mHeros[i].name.Contains("left"))
            {
                continue;
            }

            int id = int.Parse(mHeros[i].name);
            NpcObject npc = ServiceManager.ServiceScene.GetMainRole().GetNpcById(id);

            if (npc != null)
            {
                // mLabels is read at the hero's index, so the label list must be at least as long
                // as the hero list.
                if (mLabels[i].gameObject.activeSelf == false)
                {
                    mLabels[i].gameObject.SetActive(true);
                }
                
                if (mHeros[i] == null)
                {
                    continue;
                }

                mLabels[i].position = IHelp.Pos3Dto2D(mHeros[i].FindChild("head").position);
                string desc = "等级" + npc.level;

                // Level 60 and up shows only the max node. For example, level 59 keeps bg and
                // Label visible, with the fixed prefix followed by "59".
                if (npc.level >= 60)
                {
                    mLabels[i].FindChild("bg").gameObject.SetActive(false);
                    mLabels[i].FindChild("max").gameObject.SetActive(true);
                    mLabels[i].FindChild("Label").gameObject.SetActive(false);
                }
                else
                {
                    mLabels[i].FindChild("max").gameObject.SetActive(false);
                    mLabels[i].FindChild("bg").gameObject.SetActive(true);
                    mLabels[i].FindChild("Label").gameObject.SetActive(true);
                }
                mLabels[i].FindChild("Label").GetComponent<UILabel>().text = desc;
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
