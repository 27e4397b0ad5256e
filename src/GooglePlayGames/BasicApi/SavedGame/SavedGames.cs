#if (UNITY_ANDROID || (UNITY_IOS && !NO_GPGS) || (UNITY_WP8 && !NO_GPGS) || (UNITY_WP81 && !NO_GPGS) || UNITY_WINRT_8_1 || UNITY_WP_8_1 || (UNITY_WSA && !NO_GPGS))
#pragma warning disable 1591

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Defines how conflicts for saved games are resolved. This is
    /// used when there is a conflict between two saved game records
    /// with the same name.
    /// </summary>
    /// <remarks>
    /// <para>Note that this applies to platforms that use
    /// Google Play Game Services, such as Android.   In this case, saved
    /// games are stored in Google Drive, which allows multiple records
    /// to be stored with the same name.</para>
    /// <para>For iOS, this value is current ignored since iCloud does not
    /// have a concept of conflict resolution.</para>
    /// </remarks>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Automatically merge to use the longest play time as the most
        /// recent game.
        /// </summary>
        UseLongestPlaytime = 0,

        /// <summary>
        /// Always use the original saved game.   This is the version
        /// that was open prior to making changes, and did not conflict
        /// with any other changes.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Always uses the unmerged saved game.   This is the version
        /// that had a conflict on commit.
        /// </summary>
        UseUnmerged = 2,

        /// <summary>
        /// Uses a manual resolution method.  This requires that the
        /// ManualResolutionActivity has been correctly added to the
        /// AndroidManifest.
        /// </summary>
        UseManual = 3,

        /// <summary>
        /// Uses the last known good version of the saved game, which is
        /// either the original or unmerge version.   This is the version
        /// that was restored last.
        /// </summary>
        UseLastKnownGood = 4,

        /// <summary>
        /// Always uses the saved game that was most recently saved.   This
        /// is determined by the modification date of the record.
        /// </summary>
        UseMostRecentlySaved = 5
    }

    /// <summary>
    /// Represents a callback used to resolve a conflict.   This callback
    /// should eventually call the ChooseMetadata method on the resolver to
    /// complete the conflict resolution.
    /// </summary>
    /// <param name="resolver">The conflict resolver.</param>
    /// <param name="original">The original game that was loaded.</param>
    /// <param name="originalData">Data for the original game,
    /// as committed to the cloud (could be null).</param>
    /// <param name="unmerged">Unmerged game that caused the conflict.</param>
    /// <param name="unmergedData">Data associated with the unmerged
    /// game (could be null).</param>
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);

    /// <summary>
    /// Provides a way to resolve a conflicting saved game write.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Resolve the specified game, which includes the actual data as well
        /// as the updated metadata.  Once resolved, this routine will commit
        /// the game to the server.
        /// </summary>
        /// <param name="chosenMetadata">The chosen metadata.  This must be
        /// either the original, unmerged, or a combination of the two.</param>
        /// <param name="metadataUpdate">An associated metadata update to make.</param>
        /// <param name="updatedData">Data to save for this game.</param>
        void ResolveConflict(
            ISavedGameMetadata chosenMetadata,
            SavedGameMetadataUpdate metadataUpdate,
            byte[] updatedData);

        /// <summary>
        /// Chooses the metadata.   This method will update the server on which
        /// version of the saved game to use.
        /// </summary>
        /// <param name="chosenMetadata">The chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

#pragma warning restore 1591
}
#endif
