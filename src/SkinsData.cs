/*
 * Serializable skin catalog: display data, star and cash requirements and a lock flag per skin,
 * plus activeSkin, the chosen skin's index.
 */
using UnityEngine;

namespace CommandoX
{
	[System.Serializable]
	public class SkinsData
	{
		[System.Serializable]
		public class Skin
		{
			public string name;
			public Sprite sprite;
			public Sprite characterSprite;
			public int starsRequired;
			public float cost;
			public bool locked = true;
		}

		public Skin[] skins;
		public int activeSkin;
	}
}
