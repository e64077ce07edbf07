/*
 * A KAUI subclass that adds only an empty constructor, so all its behavior comes from KAUI.
 */
using UnityEngine;

public class UiABLoading : KAUI
{ 
	public UiABLoading()
	{
	}
} 
