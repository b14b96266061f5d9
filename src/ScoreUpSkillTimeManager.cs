/*
 * Keeps timed score multipliers for board elements. Skills add entries, and GetScoreMagnification
 * multiplies every entry that matches an element. Update counts time limits down only while
 * TimeManager lets the timer run, so pauses and fever freeze them, and drops entries that fall
 * below zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreUpSkillTimeManager : SimpleSingleton <ScoreUpSkillTimeManager>
{
    public class ScoreUpSkillSetting
    {
        public Board.ItemElements element;
        public float skillValue;
        public float TimeLimit;
    }

    List<ScoreUpSkillSetting> skillTimerList = new List<ScoreUpSkillSetting>();

    public float GetScoreMagnification(Board.ItemElements element)
    {
        float scoreMagnification = 1.0f;
        foreach (ScoreUpSkillSetting setting in skillTimerList)
        {
            if (element == setting.element)
            {
                // Multipliers stack: two 1.5 entries give 2.25. An element with no entry gets 1.
                scoreMagnification *= setting.skillValue;
            }
        }

        return scoreMagnification;
    }

    public void AddTimeLimitSkill(ScoreUpSkillSetting addData)
    {
        skillTimerList.Add(addData);
    }

    void Update()
    {
        if (SimpleSingleton<TimeManager>.GetInstance.CanUpdateTimer())
        {
            // 時間減らす
            foreach (var data in skillTimerList)
            {
                // An entry added with TimeLimit 0 is neither counted down nor removed, because
                // removal needs a negative value.
                if (data.TimeLimit > 0)
                {
                    data.TimeLimit -= Time.deltaTime;
                }
            }

            skillTimerList.RemoveAll(a => { return a.TimeLimit < 0; });
        }
    }
}
