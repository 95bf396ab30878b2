/*
 * Two lazy singletons. CSingleton builds a plain T with new() on the first GetSingleton call.
 * MBSingleton reuses a T component already in the scene or creates a GameObject to carry one, and
 * that object survives scene loads.
 */
using System;
using UnityEngine;


namespace TFramework
{
    /// <summary>
    /// 普通单例类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CSingleton<T> where T : new()
    {
        private static T _instance = default(T);


        public static T GetSingleton()
        {
            if (_instance == null)
                _instance = new T();

            return _instance;
        }


    } /* class CSingleton */




    /// <summary>
    /// MonoBehaviour的单例类，跳转场景时单例不会销毁，但是自己可以销毁
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MBSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance = null;


        /// <summary>
        /// Runs for components placed in a scene as well as created ones, so either kind is kept
        /// across scene loads.
        /// </summary>
        void Awake()
        {
            DontDestroyOnLoad(this);
        }


        /// <summary>
        /// 获取MonoBehaviour单例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetSingleton()
        {
            if (_instance != null)
                return _instance;

            // An existing active component of type T is reused first, which avoids making a second
            // instance when one was placed in the scene.
            _instance = (T)UnityEngine.Object.FindObjectOfType(typeof(T));
            if (_instance == null)
            {
                // Passing typeof(T) to the GameObject constructor adds the component, so
                // GetComponent finds it at once.
                _instance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
                UnityEngine.Object.DontDestroyOnLoad(_instance);
            }

            return _instance;
        }

    } /* class MBSingleton */
} /* namespace TFramework */
