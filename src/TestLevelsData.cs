/*
 * Inspector-set controls, world and level number, stored with no behavior.
 */
using UnityEngine;

public class TestLevelsData : MonoBehaviour
{
	public PlayerManager.CurrentControls controls;
	public GameManager.World world;
	public int levelNum;
}
