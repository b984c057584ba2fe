/*
 * Quits the application whenever escape or return is held, logging "escape" first.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PhoneButtons : MonoBehaviour
{
	public virtual void Update()
	{
		if (Input.GetKey("escape") || Input.GetKey("return"))
		{
			print("escape");
			Application.Quit();
		}
	}
}
