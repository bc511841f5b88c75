/*
 * Declares named triggers for game flow and input: exit and save confirmations, three level-ending
 * causes, key releases, and arrow and WASD presses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValdaLor
{
    public enum TriggerStates
    {
        GameExit,
        ConfirmExit,
        CancelExit,
        ConfirmSave,
        CancelSave,
        LevelFinished,
        LevelLivesOver,
        LevelTimeOver,
        EnterReleased,
        EscReleased,
        StartReleased,
        SpaceReleased,
        UpReleased,
        DownReleased,
        LeftReleased,
        RightReleased,
        F10Released,
        UpPressed,
        DownPressed,
        LeftPressed,
        RightPressed,
        WPressed,
        APressed,
        SPressed,
        DPressed,
        /// <summary>
        /// None is last with value 25, so an unassigned TriggerStates field holds GameExit, value
        /// 0, rather than None.
        /// </summary>
        None,
    }
}
