/*
 * Applies the saved skin index to the body material and sends an analytics event with that index.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class MaterialApplyer : MonoBehaviour {
	
	public Renderer body;
	public Material[] skinsMat;

	void Start () {
		body.material = skinsMat[PlayerPrefs.GetInt("Skin", 0)];
		// Game analytics
		Analytics.CustomEvent("Skin_InGame_" + PlayerPrefs.GetInt("Skin", 0));
	}
}
