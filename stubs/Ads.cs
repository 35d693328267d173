// Stand-in for the ad service: no ad network is reached, Show only prints that an ad is shown.
using System;
using UnityEngine;

public class Ads : MonoBehaviour
{
	public void Show()
	{
		Console.WriteLine("ad shown");
	}
}
