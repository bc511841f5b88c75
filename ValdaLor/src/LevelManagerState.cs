/*
 * Declares seventeen level-manager states covering menus, gameplay, game over, profile input,
 * editing, deletion and loading, storage selection, high scores and credits.
 */
namespace ValdaLor
{
    public enum LevelManagerState
    {
        MenuState,
        MenuBeginState,
        StartScreen,
        LevelMenuScreen,
        EndScreen,
        GameState,
        GameOver,
        InputProfile,
        EditInputProfile,
        EditInputProfileTransistion,
        DeleteProfileTransistion,
        DeleteProfile,
        LoadProfile,
        HighScoreData,
        SelectStorageDevice,
        ProfileExit,
        Credit
    }
}
