/*
 * Each frame, writes floatValue or colorValue, picked by type, into the named shader property of
 * one shared material on the target renderer.
 */
using System;
using UnityEngine;

public class AnimateMaterialProperty : MonoBehaviour
{
	[Serializable]
	public enum PropertyTypes
	{
		FLOAT,
		COLOR
    }

	[Header("Target")]
	public Renderer renderer;

	public int materialIndex;

	[Space]
	public PropertyTypes type = PropertyTypes.COLOR;

	public string property = "_EmissionColor";

	[Header("Animated Value")]
	public float floatValue;
	public Color colorValue;

	private Material material;

	private void Reset()
	{
		renderer = GetComponent<Renderer>();
	}

	private void Update()
	{
		if(renderer == null)
			return;

		// Shared materials are edited directly, so every renderer using that material changes;
		// materialIndex must be in range or indexing throws.
		material = renderer?.sharedMaterials[materialIndex];

		if(material == null)
			return;

		switch(type)
		{
			case PropertyTypes.FLOAT:
				material.SetFloat(property, floatValue);
				break;
			case PropertyTypes.COLOR:
				material.SetColor(property, colorValue);
				break;
		}
	}
} 
