/*
 * Quest action rule that runs one candidate action, chosen at random in proportion to its weight.
 */
namespace WelraNix.Quests
{
	using System;

	using System.Linq;

	using ValdaNo;
	using ValdaNo.Data;
	using ValdaNo.Gameplay;
	using ValdaNo.Rules;

	using UnityEngine;

	[Rule("selector")]
	public class ActionSelector : IQuestActionRule
	{

		public void Execute(IQuest quest, JsonNode node)
		{

			var weights = node["weights"];
			var candidates = node["candidates"];

			// With weights [1, 3] the limit is 4; a roll of 2.5 passes the running total of 1,
			// then fits under 4 and picks the second candidate.
			var limit = weights.Sum(x => (float) x);
			var current = UnityEngine.Random.Range(0f, limit);
			var accum = 0f;

			for (int i = 0; i < candidates.Count; i++)
			{
				accum += (float) weights[i];
				if(current <= accum)
				{
					QuestSvc.I.engine.RunAction(quest, candidates[i]);
					return;
				}
			}


		}
		public string Tooltip(IQuest quest, JsonNode node)
		{
			return null;
		}


	}
}
