/*
 * Lists local data entries, grouped by the inline comments into settings, first play, game data,
 * tasks, new items, rank and ads. Inserting or reordering entries shifts every later implicit
 * value.
 */
using UnityEngine;

public enum LocalDataType
{
        
        //游戏设置
        Music,Sound,Vibrating,Rate,
        //第一次游戏
        IsFirst,
        FirstGame,Tutor,
        //游戏数据
        Exp,Money,RoleId,SceneId,BallId,RoleFlag,SceneFlag,BallFlag,
        //任务系统
        Steal,Bump,Win,WinStreak,MaxStreak,FiveWin,Score,Game,ScoreByPlayer,
        //新奇游戏物品
        NewBall,NewScene,NewRole,
        //排行榜
        RankTime,RankFirst,RankNameIndex,RankFlag,

        //Ad
        VideoTime
}
