/*
 * Keeps the high-score table as parallel arrays inside a HighScoreData struct stored in
 * GlobalVariablePool under "HighScoreData", and moves it to and from an XML file named
 * highscores.lst in a storage container. The constructor picks the starting table: it reads the
 * file when one exists, seeds the table from the pooled ProfileData on first run, or calls
 * LoadDefaultPlayerData when there is no device or any storage step throws. Each SaveHighScore
 * overload copies the slots into Record objects, merges the current player's results, sorts them
 * in descending order by its own key and writes the top five back. SaveHighScores must run
 * afterwards for the changes to reach the device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Linq;

namespace ValdaLor
{
	/// <summary>
	/// Type of high-score record!
	/// </summary>
	public class Record
	{
		/// <summary>
		/// Record is a working row used while a SaveHighScore overload rebuilds the table; each
		/// overload uses different fields, and callers fill totalScore themselves.
		/// </summary>
		public string name;
		public int score;
		public int prestigePoints;
		public int totalScore;
		public int Easy;
		public int Medium;
		public int Difficult;
		public int level;

		/// <summary>
		/// Leaves level and totalScore at zero; the second SaveHighScore overload passes the stored
		/// Level value in as prestigePoints.
		/// </summary>
		public Record(string name, int score, int prestigePoints, int easy, int medium, int difficult)
		{
			this.score = score;
			this.name = name;
			this.prestigePoints = prestigePoints;
			this.Easy = easy;
			this.Medium = medium;
			this.Difficult = difficult;
		}

		/// <summary>
		/// Leaves prestigePoints, totalScore and the three difficulty counters at zero.
		/// </summary>
		public Record(string name, int score, int level)
		{
			this.score = score;
			this.name = name;
			this.level = level;
		}
	}

	/// <summary>
	/// Defines the tombstone data that will be xml serialized.
	/// </summary>
	public struct HighScoreData
	{
		/// <summary>
		/// The arrays are parallel: index i across PlayerName, Score, Level, Difficulty, Easy,
		/// Medium and Difficult describes one player, and a null name marks an empty slot.
		/// </summary>
		public string[] PlayerName;

		public int[] Score;

		public int[] Level;

		public int[] Easy;

		public int[] Medium;

		public int[] Difficult;

		public int[] Difficulty;

		/// <summary>
		/// Count, not an array length, bounds the loops over the slots.
		/// </summary>
		public int Count;
		/// <summary>
		/// Indexed by level; the constructor sizes it at 20 whatever count is, so levels 0 to 19
		/// are valid for freshly built data.
		/// </summary>
		public long[] GlobalBestTime;

		List<string> data;

		/// <summary>
		/// Constructors
		/// </summary>
		public HighScoreData(int count)
		{
			this.PlayerName = new string[count];
			this.Score = new int[count];
			this.Level = new int[count];
			this.Difficulty = new int[count];
			this.Easy = new int[count];
			this.Medium = new int[count];
			this.Difficult = new int[count];
			this.GlobalBestTime = new long[20];
			this.data = null;

			this.Count = count;
		}

		/// <summary>
		/// Example: a slot holding "Ann", score 120 and level 3 yields "Ann 120 3"; empty slots are
		/// skipped, so the result can be shorter than Count.
		/// </summary>
		public string[] ToArray()
		{
			this.data = new List<string>();
			for (int i = 0; i < this.Count; i++)
			{
				if (this.PlayerName[i] != null)
					data.Add(this.PlayerName[i] + ' ' + this.Score[i] + ' ' + this.Level[i]);
			}
			return this.data.ToArray();
		}

		public override string ToString()
		{
			StringBuilder buff = new StringBuilder();
			for (int i = 0; i < this.Count; i++)
			{
				// Each non-empty slot becomes one line; the stored difficulty number is cast to
				// DifficultyLevel for display.
				if (this.PlayerName[i] != null)
					buff.AppendLine(this.PlayerName[i] + ' ' + this.Score[i] + " Level" + this.Level[i] + ' ' + (DifficultyLevel)this.Difficulty[i]);
			}
			return buff.ToString();
		}

	}

	/// <summary>
	/// Wrapper class to store the high scores onto xml and load them back from there.
	/// </summary>
	public class HighScores : IDisposable
	{
		static string fullpath;
		static FileStream stream;
		static Dictionary<int, string> lstNames = new Dictionary<int, string>();
		/// <summary>
		/// Shared scratch list that every SaveHighScore overload clears and refills, so those calls
		/// must not overlap.
		/// </summary>
		static List<Record> lstRecords = new List<Record>();

		/// <summary>
		/// Blocks the calling thread on the asynchronous open's wait handle until the container is
		/// ready and then returns it still open; the caller must dispose it.
		/// </summary>
		public static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
		{
			IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);
			result.AsyncWaitHandle.WaitOne();
			StorageContainer container = storageDevice.EndOpenContainer(result);
			result.AsyncWaitHandle.Close();
			return container;
		}

		private readonly string HighScoresFilename = "highscores.lst";

		int index;
		static bool playerExists;
		/// <summary>
		/// Constructors
		/// </summary>
		public HighScores(int count, StorageDevice device)
		{
			// With no connected device, or on any exception in the storage steps, the table is
			// built from profile data instead.
			if (device != null && device.IsConnected)
			{
				try
				{
					StorageContainer container = OpenContainer(device, "CityCondemned");
					LevelManager.container = container;

					// A missing file means the table is seeded from the profile entries rather
					// than read.
					if (!container.FileExists("highscores.lst"))
					{
						HighScoreData data = new HighScoreData(count);
						if (GlobalVariablePool.KeyExists("ProfileData"))
						{
							ProfileData pData = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
							for (int i = 0; i < data.Count; i++)
							{
								// Profile entries past count are ignored, and slots past the last
								// profile entry are cleared; for example, count 5 with two
								// profiles fills slots 0 and 1 and clears slots 2 to 4.
								if (pData.PlayerName.Count >= (i + 1))
								{
									data.PlayerName[i] = pData.PlayerName[i];
									data.Score[i] = pData.Score[i];
									// On this path the level slot starts at 0, whereas
									// LoadDefaultPlayerData copies the profile achievement into
									// it.
									data.Level[i] = 0;
									data.Difficulty[i] = pData.DifficultyLevel[i];
									data.Easy[i] = 0;
									data.Medium[i] = 0;
									data.Difficult[i] = 0;
								}
								else
								{
									data.PlayerName[i] = null;
									data.Score[i] = 0;
									data.Level[i] = 0;
									data.Difficulty[i] = 0;
									data.Easy[i] = 0;
									data.Medium[i] = 0;
									data.Difficult[i] = 0;
								}
							}
						}

						// When ProfileData is absent, the table is registered with every slot
						// empty.
						GlobalVariablePool.Add<HighScoreData>("HighScoreData", data);
						container.Dispose();
					}
					else
					{
						container.Dispose();
						// The container is disposed first because LoadHighScores opens its own.
						LoadHighScores(device);
					}
				}
				catch (Exception) { LoadDefaultPlayerData(count); }
			}
			else LoadDefaultPlayerData(count);
		}

		/// <summary>
		/// Loads the player data when the storage device is not available.
		/// </summary>
		public static void LoadDefaultPlayerData(int count)
		{
			// Builds the same seeded table as the first-run constructor path, except that each
			// profile's achievement is copied into Level.
			HighScoreData data = new HighScoreData(count);
			if (GlobalVariablePool.KeyExists("ProfileData"))
			{
				ProfileData pData = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
				for (int i = 0; i < data.Count; i++)
				{
					if (pData.PlayerName.Count >= (i + 1))
					{
						data.PlayerName[i] = pData.PlayerName[i];
						data.Score[i] = pData.Score[i];
						data.Level[i] = pData.Achievement[i];
						data.Difficulty[i] = pData.DifficultyLevel[i];
						data.Easy[i] = 0;
						data.Medium[i] = 0;
						data.Difficult[i] = 0;
					}
					else
					{
						data.PlayerName[i] = null;
						data.Score[i] = 0;
						data.Level[i] = 0;
						data.Difficulty[i] = 0;
						data.Easy[i] = 0;
						data.Medium[i] = 0;
						data.Difficult[i] = 0;
					}
				}
			}
			GlobalVariablePool.Add<HighScoreData>("HighScoreData", data);
		}

		/// <summary>
		/// Returns the Current Achievement for a given Player Name
		/// </summary>
		/// <param name="Playername"></param>
		/// <returns></returns>
		public static int GetCurrentMissionLevel(string Playername)
		{
			// Finds the first slot whose name equals Playername and returns its Easy counter; an
			// unknown name returns 0.
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");

			if (data.PlayerName.ToList().IndexOf(Playername) == -1)
			{
				return 0;
			}

			return data.Easy[data.PlayerName.ToList().IndexOf(Playername)];
		}

		/// <summary>
		/// Returns the Current Achievement for a given Player Name
		/// </summary>
		/// <param name="Playername"></param>
		/// <returns></returns>
		public static int GetCurrentDeliveranceLevel(string Playername)
		{
			// Same lookup as GetCurrentMissionLevel, but it returns the Medium counter.
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");

			if (data.PlayerName.ToList().IndexOf(Playername) == -1)
			{
				return 0;
			}

			return data.Medium[data.PlayerName.ToList().IndexOf(Playername)];
		}

		/// <summary>
		/// Returns the Current Achievement for a given Player Name
		/// </summary>
		/// <param name="Playername"></param>
		/// <returns></returns>
		public static int GetCurrentWeekendFunLevel(string Playername)
		{
			// Same lookup, but it returns the Difficult counter.
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");

			if (data.PlayerName.ToList().IndexOf(Playername) == -1)
			{
				return 0;
			}

			return data.Difficult[data.PlayerName.ToList().IndexOf(Playername)];
		}

		/// <summary>
		/// Returns the Current Achievement for a given Player Name
		/// </summary>
		/// <param name="Playername"></param>
		/// <returns></returns>
		public static int GetCurrentAchievement(string Playername)
		{
			// Same lookup, but it returns the Level slot, which the second SaveHighScore overload
			// fills with prestige points.
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");

			if (data.PlayerName.ToList().IndexOf(Playername) == -1)
			{
				return 0;
			}

			return data.Level[data.PlayerName.ToList().IndexOf(Playername)];
			
		}

		/// <summary>
		/// Saves the high scores to the device
		/// </summary>
		/// <param name="device"></param>
		public static void SaveHighScores(StorageDevice device)
		{
			// Any failure while opening or writing is swallowed, so the save then does nothing and
			// reports nothing.
			try
			{
				StorageContainer container = OpenContainer(device, "CityCondemned");
				// FileMode.Create replaces any earlier file, so the whole current table is written
				// each time.
				using (Stream stream = container.OpenFile("highscores.lst", FileMode.Create))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
					serializer.Serialize(stream, (HighScoreData)GlobalVariablePool.GetValue("HighScoreData"));
					stream.Close();
				}
				container.Dispose();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Deserializes highscores.lst and replaces the pooled table; the constructor checks that
		/// the file exists before calling this.
		/// </summary>
		static void LoadHighScores(StorageDevice device)
		{
			HighScoreData data;
			StorageContainer container = OpenContainer(device, "CityCondemned");
			Stream stream = container.OpenFile("highscores.lst", FileMode.Open);
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
				data = (HighScoreData)serializer.Deserialize(stream);
				GlobalVariablePool.Add<HighScoreData>("HighScoreData", data);
				stream.Close();
			}
			finally
			{
				if (stream != null)
					stream.Dispose();
			}
			container.Dispose();
		}

		/// <summary>
		/// Merge rule: the named player's score grows by the pooled "score" value, and the level
		/// only rises. Example: stored score 100 at level 2, pooled score 40 and currentlevel 1
		/// give 140 at level 2.
		/// </summary>
		public static void SaveHighScore(string playerName, int currentlevel)
		{
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");

			lstRecords.Clear();

			// Empty slots are not skipped here, so they become zero-score records with null names
			// and take part in the sort.
			for (int i = 0; i < data.Count; i++)
			{
				Record record = new Record(data.PlayerName[i], data.Score[i], data.Level[i]);
				if (record.name == playerName)
				{
					// The pooled "score" value must be a boxed int for this cast to succeed.
					record.score += (int)GlobalVariablePool.GetValue("score");
					if (record.level < currentlevel)
					{
						record.level = currentlevel;
					}
				}
				lstRecords.Add(record);
			}

			if (!lstRecords.Exists(r1 => r1.name == playerName))
			{
				lstRecords.Add(new Record(playerName, (int)GlobalVariablePool.GetValue("score"), currentlevel));
			}

			// An ascending sort followed by Reverse gives descending order; for example, scores
			// 50, 120 and 80 end as 120, 80, 50. List.Sort is not stable, so equal scores have no
			// fixed order.
			lstRecords.Sort((r1, r2) => r1.score.CompareTo(r2.score));
			lstRecords.Reverse();

			//Top 5 best scores
			for (int i = 0; i < lstRecords.Count; i++)
			{
				// Only the first five ranked records are written back, into slots 0 to 4, with
				// Difficulty reset to 0; slots the loop does not reach keep their earlier
				// contents.
				if (i < 5)
				{
					data.PlayerName[i] = lstRecords[i].name;
					data.Score[i] = lstRecords[i].score;
					data.Level[i] = lstRecords[i].level;
					data.Difficulty[i] = 0;
				}
			}

			// The arrays are shared with the pooled copy, but SetValue also re-stores the struct
			// itself.
			GlobalVariablePool.SetValue("HighScoreData", data);
		}

		public static long GetBestTime(int level)
		{
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");

			// Throws IndexOutOfRangeException when level is outside the array, for example 20 with
			// the constructor's 20-entry array.
			return data.GlobalBestTime[level];
		}

		public static void SetNewBestTime(int level, long bestTime)
		{
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");
			// Writing through the unboxed copy changes the shared array, and SetValue then
			// re-stores the struct.
			data.GlobalBestTime[level] = bestTime;
			GlobalVariablePool.SetValue("HighScoreData", data);
		}

		/// <summary>
		/// Merge rule: the named player's three difficulty counters are replaced, prestige points
		/// are added, and records rank by the sum of the counters. Example: Easy 3, Medium 2 and
		/// Difficult 1 give totalScore 6.
		/// </summary>
		public static void SaveHighScore(string playerName, int currentEasyLevel, int currentMediumLevel, int currentDifficultLevel, int prestigePoints)
		{
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");

			lstRecords.Clear();

			for (int i = 0; i < data.Count; i++)
			{
				if (data.PlayerName[i] != null)
				{
					// The stored Level value is read back in as prestigePoints, matching the
					// write-back below.
					Record record = new Record(data.PlayerName[i], data.Score[i], data.Level[i], data.Easy[i], data.Medium[i], data.Difficult[i]);
					if (record.name == playerName)
					{
						record.Easy = currentEasyLevel;
						record.Medium = currentMediumLevel;
						record.Difficult = currentDifficultLevel;
						record.prestigePoints += prestigePoints;
					}
					record.totalScore = record.Easy + record.Medium + record.Difficult;
					lstRecords.Add(record);
				}
			}

			if (!lstRecords.Exists(r1 => r1.name == playerName))
			{
				// A new player starts with score 0.
				Record newRecord = new Record(playerName, 0, prestigePoints, currentEasyLevel, currentMediumLevel, currentDifficultLevel);
				newRecord.totalScore = currentEasyLevel + currentMediumLevel + currentDifficultLevel;
				lstRecords.Add(newRecord);
			}

			lstRecords.Sort((r1, r2) => r1.totalScore.CompareTo(r2.totalScore));
			lstRecords.Reverse();

			//Top 5 best scores
			for (int i = 0; i < lstRecords.Count; i++)
			{
				if (i < 5)
				{
					data.PlayerName[i] = lstRecords[i].name;
					data.Score[i] = lstRecords[i].score;
					// Under this overload the Level slot holds prestige points rather than a
					// level.
					data.Level[i] = lstRecords[i].prestigePoints;
					data.Difficulty[i] = 0;
					data.Easy[i] = lstRecords[i].Easy;
					data.Medium[i] = lstRecords[i].Medium;
					data.Difficult[i] = lstRecords[i].Difficult;
				}
			}

			GlobalVariablePool.SetValue("HighScoreData", data);
		}
		/// <summary>
		/// Merge rule: the named player's level and score are overwritten rather than combined, and
		/// records rank by level in descending order; a new player gets zombiesKilled as the score.
		/// </summary>
		public static void SaveHighScore(string playerName, int currentLevel, int zombiesKilled)
		{
			HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");

			lstRecords.Clear();

			for (int i = 0; i < data.Count; i++)
			{
				if (data.PlayerName[i] != null)
				{
					Record record = new Record(data.PlayerName[i], data.Score[i], data.Level[i]);
					if (record.name == playerName)
					{
						record.level = currentLevel;
						record.score = zombiesKilled;
					}
					lstRecords.Add(record);
				}
			}

			if (!lstRecords.Exists(r1 => r1.name == playerName))
			{
				lstRecords.Add(new Record(playerName, zombiesKilled, currentLevel));
			}

			lstRecords.Sort((r1, r2) => r1.level.CompareTo(r2.level));
			lstRecords.Reverse();

			//Top 5 best scores
			for (int i = 0; i < lstRecords.Count; i++)
			{
				if (i < 5)
				{
					data.PlayerName[i] = lstRecords[i].name;
					data.Score[i] = lstRecords[i].score;
					// This overload leaves the Difficulty, Easy, Medium and Difficult slots
					// untouched.
					data.Level[i] = lstRecords[i].level;
				}
			}

			GlobalVariablePool.SetValue("HighScoreData", data);
		}

		#region IDisposable members
		/// <summary>
		/// Dispose method.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose implementation of this component.
		/// </summary>
		/// <param name="disposing">Whether disposing or not.</param>
		protected virtual void Dispose(bool disposing)
		{
			// The stream is static, so disposing one instance affects every instance that uses it.
			if (disposing)
			{
				lock (this)
				{
					if (stream != null)
						stream.Dispose();
				}
			}
		}
		#endregion

	}
}
