/*
 * Builds two weighted random choice tables in Awake, one over the level obstacle prefabs and one
 * over the bonus prefabs, with the weight for index i taken from the matching weight list. Each
 * prefab's GroupObstacleHelper is cached in the same order, so an index chosen from a table maps
 * to both the prefab and its helper. A table is built only while null, and an empty prefab list
 * leaves it null.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelObstacles : MonoBehaviour
{
	[Header("Level Obstacle")]
	public List<GameObject> obstacles;
	/// <summary>
	/// Parallel to obstacles: entry i weights obstacles[i], so it needs at least as many entries.
	/// </summary>
	public List<float> obstacleWeights;
	private DecisionTable _levelDecisionTable;
	public DecisionTable LevelDecisionTable {
		get { return _levelDecisionTable; }
	}	

	[Header("Bonus Obstacle")] 
	public List<GameObject> bonusObstacles;
	public List<float> bonusObstacleWeights;
	private DecisionTable _bonusDecisionTable;
	public DecisionTable BonusDecisionTable
	{
		get { return _bonusDecisionTable; }
	}
	
	[HideInInspector]
	public List<GroupObstacleHelper> groupNormalObstacles;
	[HideInInspector]
	public List<GroupObstacleHelper> groupBonusObstacles;

	private void Awake ()
	{
		if (_levelDecisionTable == null)
		{
			// The list is cleared first so helper indices line up with table choices.
			groupNormalObstacles.Clear();
			int obstacleCount = obstacles.Count;
			if (obstacleCount > 0)
			{
				_levelDecisionTable = new DecisionTable();
				_levelDecisionTable.Construct(obstacleCount);
				for (int i = 0; i < obstacleCount; i++)
				{
					_levelDecisionTable.AddChoice(i, obstacleWeights[i]);
					groupNormalObstacles.Add(obstacles[i].GetSafeComponent<GroupObstacleHelper>());
				}
			}
		}

		if (_bonusDecisionTable == null)
		{
			groupBonusObstacles.Clear();
			int bonusCount = bonusObstacles.Count;
			if (bonusCount > 0)
			{
				_bonusDecisionTable = new DecisionTable();
				_bonusDecisionTable.Construct(bonusCount);
				for (int i = 0; i < bonusCount; i++)
				{
					_bonusDecisionTable.AddChoice(i, bonusObstacleWeights[i]);
					groupBonusObstacles.Add(bonusObstacles[i].GetSafeComponent<GroupObstacleHelper>());
				}
			}
		}
	}
}
