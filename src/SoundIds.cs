/*
 * Declares fifteen sound identifiers, grouped by prefix into UI clips, game effects and background
 * music.
 */
using UnityEngine;
public enum SoundIds
{
    Ui_click,
    Ui_open,
    Ui_close,
    Game_strat,
    Game_dribble,
    Game_cheer,
    Game_humming,
    Game_dunk,
    Game_win,
    Game_lose,
    Game_timeOut,
    Bgm_ui,
    Bgm_game,
    Game_bump,
    Bgm_gameover
}
