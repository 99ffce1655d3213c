// Stand-in for Google Play Games and Unity's Social API: sign-in succeeds for a local player;
// reported scores are kept per leaderboard id (the best) and the leaderboard screen shows them;
// saved games are kept by name in files beside PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Play Games is the active platform from the start in this stub; in Unity, Social.Active
        /// becomes Play Games only after PlayGamesPlatform.Activate.
        /// </summary>
        public static ISocialPlatform Active { get; set; } = GooglePlayGames.PlayGamesPlatform.Instance;
        public static ILocalUser localUser => Active.localUser;
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestIdToken() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public static bool DebugLogEnabled;
        /// <summary>The best score reported to each leaderboard.</summary>
        public static readonly Dictionary<string, long> Leaderboards = new Dictionary<string, long>();
        /// <summary>What the leaderboard and achievement screens showed, for the host's screen.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static PlayGamesPlatform Activate() { UnityEngine.Social.Active = Instance; return Instance; }

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;
        public ISavedGameClient SavedGame { get; } = new SavedGameClient();

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once, with no UI and no way to fail, unlike the service,
            // which can report false.
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // The higher score is kept whatever the board's order, so for a lower-is-better board
            // the service would keep a different one.
            if (authenticated && (!Leaderboards.TryGetValue(board, out long best) || score > best)) Leaderboards[board] = score;
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Shown.Add("leaderboards: " + string.Join(", ", Leaderboards.Select(p => p.Key + " " + p.Value)));
        }

        public void ShowAchievementsUI() { Shown.Add("achievements"); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }
    public enum SavedGameRequestStatus { Success, TimeoutError, InternalError, AuthenticationError, BadInputError }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    /// <summary>Each save is a file named after it, beside PlayerPrefs; a new one reads empty.</summary>
    class SavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        static string FileOf(ISavedGameMetadata m) =>
            Path.Combine(Path.GetDirectoryName(Path.GetFullPath(UnityEngine.PlayerPrefs.path)), m.Filename + ".save");

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            // Opens even without sign-in, and source and resolutionStrategy are ignored; the
            // service requires an authenticated player.
            completedCallback(SavedGameRequestStatus.Success, new Metadata { Filename = filename });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            completedCallback(SavedGameRequestStatus.Success, File.Exists(FileOf(metadata)) ? File.ReadAllBytes(FileOf(metadata)) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            File.WriteAllBytes(FileOf(metadata), updatedBinaryData);
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }
}
