/*
 * Wraps a JsonNode and reads avatar fields from it by key on every access, relying on JsonNode's
 * conversions to bool, string and int.
 */
using WelraNix.Quests;
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Gameplay;
using UnityEngine;

namespace ValdaNo
	{
	public class Avatar
		{
		private JsonNode root;

		public static implicit operator Avatar(JsonNode n) => new Avatar { root = n };

		public bool   isPlayer    => root["is-player"];
		public string portrait    => root["portrait-id"];
		public string sex         => root["sex"];
		public int    modelId     => root["model-id"];
		}
	}
