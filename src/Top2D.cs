/*
 * Singleton holder of references to the in-game 2D HUD parts: gauges, labels, result and continue
 * prefabs, and the point-up animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Top2D : SimpleSingleton<Top2D>
{
	public UISprite pointFG;
	public UILabel timeLeftLabel;
	public UILabel comboLabel;
    public GameObject ResultPrefab;
    public GameObject ContinuePrefab;
    public PointUpAnim PointUpAnimScript;

    public List<GameObject> SkillPieceGauges = new List<GameObject>();
}
