/*
 * Holds a limit number and a GameObject list that the constructor starts empty.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class Zawartosc : MonoBehaviour
{
 public int limit;
 public List<GameObject> zawarte;

	public Zawartosc()
	{	zawarte=new List<GameObject>();	}
public virtual void  Main()
{
}
}
