/*
 * Implements a board piece tied to a character element. Its sprite name follows its Element. When
 * its skill runs, it starts that element's character skill and cut-in effect, then destroys its
 * own cell unless the skill is one of four excluded ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSkillPiece : Hex
{
    public override void ChangeElement( Board.ItemElements inElement )
    {
        Element = inElement;
        refreshVisual();
    }

    /// <summary>
    /// Returns an empty string for elements that have no case here.
    /// </summary>
    public string GetTexNameFromType( Board.ItemElements Type )
    {
        string name = string.Empty;
        switch( Type )
        {
            case Board.ItemElements.Hana:	name = "skill_0002"; break;
            case Board.ItemElements.Naru:	name = "skill_0001"; break;
            case Board.ItemElements.Yaya:	name = "skill_0003"; break;
            case Board.ItemElements.Machi:	name = "skill_0005"; break;
            case Board.ItemElements.Tami:	name = "skill_0004"; break;
        }
        return name;
    }

    public override void refreshVisual()
    {
        Sprite.spriteName = GetTexNameFromType( Element );
    }

    protected override void Awake()
    {
        Type = Board.ItemTypes.CharacterSkill;
        IsReadyForSelection = true;
    }

    /// <summary>
    /// For the four listed color or hanabi change skill ids, this method returns without destroying
    /// this cell. Every other skill id sends this cell to Skill.PointDestroy with a local list that
    /// is never passed to scoring.
    /// </summary>
    protected override void executeSkill(int currentColumn, int currentLine)
    {
        SimpleSingleton<CharacterSkillManager>.GetInstance.PlaySkill(Element,currentColumn,currentLine);
        SimpleSingleton<SkillCutInEffect>.GetInstance.PlaySkillEffect(Element);

        CharacterSkillManager.CharacterSkillId skillId = SimpleSingleton<CharacterSkillManager>.GetInstance.ElementToSkillId(Element);
        if (skillId == CharacterSkillManager.CharacterSkillId.ColorChange ||
            skillId == CharacterSkillManager.CharacterSkillId.ColorChangeLine ||
            skillId == CharacterSkillManager.CharacterSkillId.HanabiChange2 ||
            skillId == CharacterSkillManager.CharacterSkillId.HanabiChange3)
        {
            return;
        }
        List<Hex> lHexList = new List<Hex>();
        Skill.PointDestroy( lHexList, currentColumn, currentLine );
    }
}
