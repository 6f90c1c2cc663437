using System;
using UnityEngine;

namespace CommandoX
{
	/// <summary>
	/// Mission selection data.
	/// </summary>
	[Serializable]
	public class MissionSelectionData
	{
		[Serializable]
		public class EnvironmentData
		{
			[Serializable]
			public class Level
			{
				public string name = "Level";
				public Sprite image;
				public LevelSelectButton.ButtonStatus lockStatus;
				public string sceneName = string.Empty;
				public string sceneName2 = string.Empty;
				public string missionBrief = "Mission Description";
				public int missionDifficulty = 1;
				public float missionLength = 5;
				public float rewardSalary = 1000;
				public string[] objectives = new string[3];
				public bool[] objectivesCompleted = new bool[3];
				public float unlockCost = 5000;

				/// <summary>
				/// Gets the total objectives completed.
				/// </summary>
				/// <value>The total objectives completed.</value>
				public int TotalObjectivesCompleted
				{
					get
					{
						int count = 0;
						for(int i=0; i<objectivesCompleted.Length; i++)
						{
							if(objectivesCompleted[i])
							{
								count++;
							}
						}
						return count;
					}
				}
			}

			public Level[] levels;
			public int activeLevel = 0;
			public string name = "Urban City";
			public string beforeStoryScene = string.Empty;
			public Sprite comingSoonImage;
			public EnvironmentLock.LockStatus lockStatus = EnvironmentLock.LockStatus.Locked;
			public int requiredStars = 3;

			/// <summary>
			/// Gets the active level.
			/// </summary>
			/// <value>The active level.</value>
			public Level ActiveLevel
			{
				// activeLevel must index levels; the default 0 throws if levels is empty.
				get { return levels[activeLevel]; }
			}
		}

		public EnvironmentData[] environments;
		public int activeEnvironment = 0;
		public string gameOverStoryScene = string.Empty;

		/// <summary>
		/// Gets the active environement data.
		/// </summary>
		/// <value>The active environement data.</value>
		public EnvironmentData ActiveEnvironementData
		{
			// activeEnvironment must index environments; the default 0 throws if environments is
			// empty.
			get { return environments[activeEnvironment]; }
		}
		
		/// <summary>
		/// Gets the total environements.
		/// </summary>
		/// <value>The total environements.</value>
		public int TotalEnvironements
		{
			get { return environments.Length; }
		}

		/// <summary>
		/// Gets the total objectives completed.
		/// </summary>
		/// <value>The total objectives completed.</value>
		public int TotalObjectivesCompleted
		{
			// Walks every level of every environment each time it is read, with no cached result.
			get
			{
				int count = 0;
				for(int i=0; i<TotalEnvironements; i++)
				{
					for(int j=0; j<environments[i].levels.Length; j++)
					{
						count += environments[i].levels[j].TotalObjectivesCompleted;
					}
				}
				return count;
			}
		}
	}
}
