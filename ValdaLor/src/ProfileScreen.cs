/*
 * Manages player profiles held in GlobalVariablePool under "ProfileData" as parallel lists, where
 * one index is one player across names, scores, achievements and difficulties. SetUp registers a
 * default Player1 profile when no profile file is found. The static edit and update methods change
 * the pooled profile, and EditProfile also renames matching high-score slots so that both tables
 * stay in step. Profiles are persisted as XML either to a local file or to Profiles.lst in a
 * storage container, and LoadProfile writes the current profile out when that file is missing. As
 * a component, Update only samples keyboard state and Draw renders nothing.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ValdaLor
{
	public class ProfileScreen : ValdaLor.Component, I2DComponent
	{
		SpriteFont font;
		Texture2D texture;
		KeyboardState currentKeyboardState;
		KeyboardState keyboardState;
		KeyboardState prevKeyBoardState;

		/// <summary>
		/// Path used both by SetUp's existence check and by the parameterless SaveProfile.
		/// </summary>
		static string profileFileName = string.Empty;
		static FileStream stream;
		/// <summary>
		/// Holds the profile most recently returned by LoadProfile.
		/// </summary>
		static ProfileData data;
		static string fullpath;

		float rectPosition;
		Rectangle rect;
		string text = string.Empty;
		string blink = string.Empty;
		bool flag = true;
		string enteredText = string.Empty;
		string displayedText = string.Empty;

		public virtual Rectangle Rectangle { get { return rect; } set { rect = value; } }
		public string Text { get { return text; } set { text = value; } }
		public Texture2D Texture { get { return texture; } set { texture = value; } }
		public string DisplayedText { get { return displayedText; } set { displayedText = value; } }

		public ProfileScreen()
		{
			SetUp(null);
		}

		public ProfileScreen(GameScreen parent) : base(parent)
		{
			SetUp(null);
		}

		public ProfileScreen(Texture2D profileTexture, GameScreen parent) : base(parent)
		{
			SetUp(profileTexture);
		}

		/// <summary>
		/// When no file exists at profileFileName, a one-player default profile is registered;
		/// otherwise the pool is left as it is.
		/// </summary>
		private void SetUp(Texture2D profileTexture)
		{
			if (!File.Exists(profileFileName))
			{
				ProfileData defaultProfile = new ProfileData(1);
				defaultProfile.PlayerName.Add("Player1");
				defaultProfile.Achievement.Add(0);
				// Player1 starts with score 200, and its achievement, difficulty and counters
				// start at 0.
				defaultProfile.Score.Add(200);
				defaultProfile.DifficultyLevel.Add(0);
				defaultProfile.Easy.Add(0);
				defaultProfile.Medium.Add(0);
				defaultProfile.Difficult.Add(0);
				GlobalVariablePool.Add<ProfileData>("ProfileData", defaultProfile);
			}
		}

		/// <summary>
		/// Throws when either name is Player1, so the default profile can neither be renamed nor
		/// have its name taken.
		/// </summary>
		public static void EditProfile(string oldName, string newName)
		{
			if (oldName != "Player1" && newName != "Player1")
			{
				ProfileData playerProfiles = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
				HighScoreData highScoreData = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");
				int index = playerProfiles.PlayerName.IndexOf(oldName);
				if (index != -1)
				{
					// Only the first matching profile entry is renamed.
					playerProfiles.PlayerName[index] = newName;
				}
				// Every high-score slot with the old name is renamed; the arrays are shared with
				// the pooled struct, and SetValue re-stores it.
				for (int i = 0; i < highScoreData.PlayerName.Length; i++)
				{
					if (highScoreData.PlayerName[i] == oldName)
					{
						highScoreData.PlayerName[i] = newName;
					}
				}
				GlobalVariablePool.SetValue("HighScoreData", highScoreData);
				GlobalVariablePool.SetValue("ProfileData", playerProfiles);
			}
			else
			{
				throw new Exception("You can not Edit the default player");
			}
		}

		/// <summary>
		/// Looks up the first entry with the name and removes its name, score, achievement and
		/// difficulty. An unknown name gives index -1, and RemoveAt then throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static void DeleteProfile(string profileName)
		{
			if (profileName != "Player1")
			{
				ProfileData playerProfiles = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
				int index = playerProfiles.PlayerName.IndexOf(profileName);
				playerProfiles.PlayerName.RemoveAt(index);
				playerProfiles.Score.RemoveAt(index);
				playerProfiles.Achievement.RemoveAt(index);
				playerProfiles.DifficultyLevel.RemoveAt(index);
				GlobalVariablePool.SetValue("ProfileData", playerProfiles);
			}
			else
			{
				throw new Exception("You can not delete the default player");
			}
		}

		/// <summary>
		/// An unknown name returns 0; otherwise the achievement at the first matching index is
		/// returned.
		/// </summary>
		public static int GetCurrentAchievement(string Playername)
		{
			ProfileData profiles = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
			if (profiles.PlayerName.IndexOf(Playername) == -1)
			{
				return 0;
			}
			return profiles.Achievement[profiles.PlayerName.IndexOf(Playername)];
		}

		/// <summary>
		/// An unknown name defaults to DifficultyLevel.Easy, and a stored number is cast back to
		/// the enum.
		/// </summary>
		public static DifficultyLevel GetCurrentDifficultyLevel(string Playername)
		{
			ProfileData profiles = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
			if (profiles.PlayerName.IndexOf(Playername) == -1)
			{
				return DifficultyLevel.Easy;
			}
			return (DifficultyLevel)profiles.DifficultyLevel[profiles.PlayerName.IndexOf(Playername)];
		}

		public static int GetCurrentLevelScore(string Playername)
		{
			ProfileData profiles = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
			if (profiles.PlayerName.IndexOf(Playername) == -1)
			{
				return 0;
			}
			return profiles.Score[profiles.PlayerName.IndexOf(Playername)];
		}

		/// <summary>
		/// FileMode.Create truncates any earlier file, and the finally block closes the stream even
		/// when serialization throws.
		/// </summary>
		public static void SaveProfile()
		{
			stream = File.Open(profileFileName, FileMode.Create, FileAccess.Write);
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ProfileData));
				serializer.Serialize(stream, (ProfileData)GlobalVariablePool.GetValue("ProfileData"));
			}
			finally
			{
				stream.Close();
			}
		}

		/// <summary>
		/// This method is used to update the profile with the new values got after every game level
		/// </summary>
		/// <param name="levelIndex"></param>
		/// <param name="noOfZombieKilled"></param>
		/// <param name="difficulty"></param>
		public static void UpdateProfileData(string playerName, int levelIndex, int noOfZombieKilled, DifficultyLevel difficulty)
		{
			// A new player gets one entry appended to each of the name, achievement, score and
			// difficulty lists. For an existing player those values are overwritten, so a lower
			// level index replaces a higher one.
			ProfileData data = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
			if (!data.PlayerName.Contains(playerName))
			{
				data.PlayerName.Add(playerName);
				data.Achievement.Add(levelIndex);
				data.Score.Add(noOfZombieKilled);
				data.DifficultyLevel.Add((int)difficulty);
			}
			else
			{
				int index = data.PlayerName.IndexOf(playerName);
				data.Achievement[index] = levelIndex;
				data.Score[index] = noOfZombieKilled;
				data.DifficultyLevel[index] = (int)difficulty;
			}
			GlobalVariablePool.SetValue("ProfileData", data);
		}

		public static void UpdateProfileData(string playerName, int levelIndex, DifficultyLevel difficulty)
		{
			// Like the overload above, except that new players start with score 0 and an existing
			// player's score is kept.
			ProfileData data = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
			if (!data.PlayerName.Contains(playerName))
			{
				data.PlayerName.Add(playerName);
				data.Achievement.Add(levelIndex);
				data.Score.Add(0);
				data.DifficultyLevel.Add((int)difficulty);
			}
			else
			{
				int index = data.PlayerName.IndexOf(playerName);
				data.Achievement[index] = levelIndex;
				data.DifficultyLevel[index] = (int)difficulty;
			}
			GlobalVariablePool.SetValue("ProfileData", data);
		}

		/// <summary>
		/// This method is used to open the saved profile data file
		/// </summary>
		/// <param name="storageDevice"></param>
		/// <param name="saveGameName"></param>
		/// <returns></returns>
		static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
		{
			// Blocks until the asynchronous open finishes; the caller disposes the returned
			// container.
			IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);
			result.AsyncWaitHandle.WaitOne();
			StorageContainer container = storageDevice.EndOpenContainer(result);
			result.AsyncWaitHandle.Close();
			return container;
		}

		/// <summary>
		/// Save profile data to device
		/// </summary>
		/// <param name="device"></param>
		public static void SaveProfile(StorageDevice device)
		{
			// Failures are swallowed, and saveProfileRequest is cleared afterwards whether or not
			// the write succeeded.
			try
			{
				StorageContainer container = OpenContainer(device, "CityCondemned");
				using (Stream stream = container.OpenFile("Profiles.lst", FileMode.Create))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(ProfileData));
					serializer.Serialize(stream, (ProfileData)GlobalVariablePool.GetValue("ProfileData"));
					stream.Close();
				}
				container.Dispose();
			}
			catch (Exception) { }
			LevelManager.saveProfileRequest = false;
		}

		/// <summary>
		/// Loads profile data from the device
		/// </summary>
		/// <param name="device"></param>
		/// <returns></returns>
		public static ProfileData LoadProfile(StorageDevice device)
		{
			// When Profiles.lst exists, it replaces the pooled profile. Otherwise the current
			// pooled profile is written out, so the next load finds a file.
			StorageContainer container = OpenContainer(device, "CityCondemned");
			if (container.FileExists("Profiles.lst"))
			{
				using (Stream stream = container.OpenFile("Profiles.lst", FileMode.Open))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(ProfileData));
					data = (ProfileData)serializer.Deserialize(stream);

					GlobalVariablePool.SetValue("ProfileData", data);

					stream.Close();
				}
				container.Dispose();
			}
			else
			{
				container.Dispose();
				data = (ProfileData)GlobalVariablePool.GetValue("ProfileData");
				SaveProfile(device);
			}
			// An exception while opening or reading propagates before this line, and the flag
			// stays set.
			LevelManager.loadProfileRequest = false;
			return data;
		}

		/// <summary>
		/// Allows the component to update itself.
		/// </summary>
		public override void Update()
		{
			currentKeyboardState = Keyboard.GetState();

			keyboardState = Keyboard.GetState();

			prevKeyBoardState = currentKeyboardState;
		}

		/// <summary>
		/// Draw method for ValdaLor Component drawing.
		/// </summary>
		public override void Draw()
		{

		}

		#region IDisposable Members

		/// <summary>
		/// Dispose method.
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose implementation of this component.
		/// </summary>
		/// <param name="disposing">Whether disposing or not.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (this)
				{
					// The stream is static and shared by all instances, so disposing one screen
					// closes it for every instance.
					if (texture != null)
						texture.Dispose();
					if (stream != null)
						stream.Dispose();
				}
			}
		}

		#endregion
	}
}
