/*
 * Supplies level setup data: a list of coin objects to activate at random and, for each of three
 * areas, paired lookups of start position and yaw angle. GameManager.SetLevel passes the same
 * index to a Pos method and its Dir method, so position and facing stay matched. Indexes 1 to 6
 * have their own entries, and any other index, including the 0 that SetLevel passes, gets the
 * default.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePositions : MonoBehaviour
{
	public List<GameObject> coins;

	/// <summary>
	/// Activates count distinct coins: each pick is removed from the list, so later picks cannot
	/// repeat it and the list shrinks by count.
	/// </summary>
	public void EnableCoins(int count)
	{
		for(int i = 0; i < count; i++)
		{
			int index = Random.Range(0,coins.Count);
			
			coins[index].SetActive(true);
			coins.Remove(coins[index]);
		}
	}
	
	/// <summary>
	/// Cases 1 to 6 are explicit points; every other index shares the default.
	/// </summary>
	public Vector3 DesertPos(int i)
	{
		switch(i)
		{
			case 1: return new Vector3(371.27f,13.68f,501.37f);
			case 2: return new Vector3(332.35f,13.69f,533.91f);
			case 3: return new Vector3(349.2f,11.49f,580.39f);
			case 4: return new Vector3(408.03f,15.82f,614.34f);
			case 5: return new Vector3(459.69f,10.74f,583.31f);
			case 6: return new Vector3(365.36f,12.73f,522.27f);
			default: return new Vector3(317.19f,8.43f,556.97f);
		}
	}
	
	public float DesertDir(int i)
	{
		switch(i)
		{
			case 1: return 0.0f;
			case 2: return 17.0f;
			case 3: return 128.0f;
			case 4: return 175.0f;
			case 5: return 260.0f;
			case 6: return 29.0f;
			default: return 32.0f;
		}
	}
	
	public Vector3 RocksPos(int i)
	{
		switch(i)
		{
			case 1: return new Vector3(114.06f,4.39f,246.07f);
			case 2: return new Vector3(184.44f,36.83f,166.52f);
			case 3: return new Vector3(300.32f,7.26f,116.89f);
			case 4: return new Vector3(323.81f,8.94f,281.31f);
			case 5: return new Vector3(228.09f,3.49f,305.08f);
			case 6: return new Vector3(267.62f,17.5f,247.53f);
			default: return new Vector3(336.53f,9.82f,321.99f);
		}
	}
	
	public float RocksDir(int i)
	{
		switch(i)
		{
			case 1: return 41.0f;
			case 2: return 32.0f;
			case 3: return 23.0f;
			case 4: return 278.0f;
			case 5: return 315.0f;
			case 6: return 290.0f;
			default: return 211.0f;
		}
	}
	
	public Vector3 VillagePos(int i)
	{
		switch(i)
		{
			case 1: return new Vector3(180.84f,13.42f,207.67f);
			case 2: return new Vector3(222.44f,17.62f,299.86f);
			case 3: return new Vector3(141.37f,19.83f,322.17f);
			case 4: return new Vector3(75.93f,19.82f,265.97f);
			case 5: return new Vector3(140.38f,18.94f,162.62f);
			case 6: return new Vector3(224.12f,24.04f,196.63f);
			default: return new Vector3(232.55f,18.5f,293.11f);
		}
	}
	
	public float VillageDir(int i)
	{
		switch(i)
		{
			case 1: return 339.0f;
			case 2: return 230.0f;
			case 3: return 201.0f;
			case 4: return 118.0f;
			case 5: return 27.0f;
			case 6: return 13.0f;
			default: return 266.0f;
		}
	}
}
