/*
 * Spawns a floating score label at a board position and picks its prefab from one of two
 * threshold-tiered lists. spawnScoreText gets the list from GetListFromScore and chooses a tier by
 * score. It then instantiates that tier's prefab under the position's parent, writes the score
 * into its UILabel and delays every child tween by timeOffset.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardScoreUI : MonoBehaviour
{
    [System.Serializable]
    public class ScoreLabelContainer
    {
        public GameObject ScorePrefab;
        public int Score;
    };

    public enum ScoreFrom 
    {
        Validation,
        Skill,
    }

    public List<ScoreLabelContainer> ValidationScoreLabels = new List<ScoreLabelContainer>();
    public List<ScoreLabelContainer> SkillScoreLabels = new List<ScoreLabelContainer>();


    List<ScoreLabelContainer> GetListFromScore( ScoreFrom scoreFrom )
    {
        List<ScoreLabelContainer> labelList = null;
        switch( scoreFrom ) {
            case ScoreFrom.Validation:
                labelList = ValidationScoreLabels;
                break;
            case ScoreFrom.Skill:
                labelList = SkillScoreLabels;
                break;
        }
        return labelList;
    }

    public void spawnScoreText( Transform position, int score, float timeOffset, ScoreFrom scoreFrom )
    {
        List<ScoreLabelContainer> labelList = GetListFromScore( scoreFrom );
        if( labelList == null ) {
            return;
        }

        int index = 0;
        // Stops at the first entry whose threshold is above the score and steps back one. Example
        // with thresholds 0, 100 and 500 and a score of 250: the loop breaks at index 2, steps
        // back to 1 and picks the 100 tier.
        for (index = 0 ; index < labelList.Count ; index++)
        {
            if (score < labelList[index].Score)
            {
                index--;
                break;
            }
        }

        // A score below the first threshold leaves -1, which becomes 0; a score past every
        // threshold leaves Count, which becomes the last entry. On an empty list Clamp(0, 0, -1)
        // gives -1, which the check below rejects, so nothing spawns.
        index = Mathf.Clamp(index, 0, labelList.Count - 1);

        if (index >= 0 && index < labelList.Count && labelList[index].ScorePrefab != null)
        {
            GameObject go = Instantiate(labelList[index].ScorePrefab) as GameObject;
            go.transform.parent = position.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = position.localPosition;

            UILabel label = go.GetComponentInChildren<UILabel>();
            label.text = score.ToString();
            label.depth = 124;

            foreach (var tween in go.GetComponentsInChildren<UITweener>())
            {
                // Adds to each tween's existing delay, so the prefab's own timing is kept and only
                // shifted.
                tween.delay += timeOffset;
            }
        }
    }
}
