/*
 * Interface layers, numbered in listed order from Global at 0 to SysPop at 5.
 */
using UnityEngine;

namespace TFramework
{
    public enum EUILayer
    {
        Global  = 0, //全局层
        Normal = 1, //普通层
        Pop = 2, //弹窗层
        Guide = 3, //引导层
        Loading = 4, //加载层
        SysPop = 5,//系统弹窗层
    }
}
