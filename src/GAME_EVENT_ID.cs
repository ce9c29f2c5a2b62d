/*
 * Identifiers for game events pushed through the event system; the shop and strength panels push
 * GE_SHOW_MSG_KEY with a localization key as its argument. Values are implicit, so inserting a
 * member renumbers every member after it.
 */
using UnityEngine;

public enum GAME_EVENT_ID
{
    GE_APPLICATION_INITED,
    GE_ENTER_MENU,          //返回菜单

    // 开始游戏，事件触发后，禁止再次点击开始游戏
    GE_START_GAME,

    // 选择角色后初始化游戏（在GE_START_GAME后触发）
    GE_GAME_INITIAL,

    GE_STOP_MOVE,   // 停止移动的事件，触发时，一定在移动，不会被重复触发
    GE_START_MOVE,  // 开始移动的事件，触发时，一定不在移动，不会被重复触发

    GE_CHANGE_DIR,

    GE_NEW_MONSTER,

    GE_START_LEVEL,

    GE_CLICK_RIGHT,

    GE_LOAD_SCENE,

    GE_MONSTER_DEAD,

    GE_FINISH_LEVEL,

    GE_DESTROY_MONSTER,

    GE_GAME_OVER,

    GE_CHANGE_PLAYER,

    //在Chacter中触发
    GE_FINGER_DOWN,
    GE_FINGER_UP,

    GE_M_ASK4HELP,

    // 退出关卡
    GE_EXIT_LEVEL,

    //翻滚按钮
    GE_START_ROLL,

    //弹出标识为key的消息
    GE_SHOW_MSG_KEY,

    //弹出消息
    GE_SHOW_MSG_TEXT,

    GE_SHOW_BLOODWARNING,

    GE_CHANGE_GOLD,

    GE_NEW_BOX,

    GE_DESTROY_BOX,

    Escape,     //Esc

    ShowExitWin,//退出消息框
}
