/*
 * Keeps a registry of screen prefabs by key, builds page instances on layered canvases and runs
 * their lifetime from a per-frame Update. Init must run first to find the 2D root, camera,
 * canvases and one layer Transform per EUILayer name. Opening or creating a page instantiates and
 * awakens it at once but only queues it, and the next Update activates shown pages and moves them
 * into the live list. Show, hide and close act only on pages already in that live list. Closing
 * clears the page and queues it for destruction at the start of the next Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace TFramework
{
    /// <summary>
    /// UI管理器
    /// </summary>
    public class TUIManager : CSingleton<TUIManager>
    {
        /// <summary>
        /// UI路径缓存
        /// </summary>
        private class UICacheUnit
        {
            public string                       KeyName;        //key Name
            public string                       Path;           //资源路径
            /// <summary>
            /// Null until the first page of this key is created; after that it holds the loaded
            /// prefab, which later creations reuse.
            /// </summary>
            public GameObject                   Obj;            //缓存的Prefab
        }


        /// <summary>
        /// PageUI对象
        /// </summary>
        private class UIPageUnit
        {
            public string                       UIName;         //UI名称
            /// <summary>
            /// Set by CloseUI or CloseAll. It stops further updates, shows and hides until Update
            /// destroys the page.
            /// </summary>
            public bool                         IsDeleted;      //是否已卸载
            /// <summary>
            /// Decides whether Update activates the page when adding it and whether the page
            /// receives OnUpdate.
            /// </summary>
            public bool                         IsShowed;       //UI是否显示
            public TUIBasePage                  UIPage;         //UI对象
        }


        private Dictionary<string, UICacheUnit> mDicRegister    = new Dictionary<string, UICacheUnit>();        //UI注册表
        /// <summary>
        /// Live pages. Only these can be found by FindPageUnit.
        /// </summary>
        private List<UIPageUnit>                mListInitialized= new List<UIPageUnit>();                       //正在显示UI列表
        /// <summary>
        /// Pages created since the last Update. They cannot be found yet, so ShowUI, HideUI and
        /// CloseUI on them return without effect until the next Update.
        /// </summary>
        private List<UIPageUnit>                mListReadyToAdd = new List<UIPageUnit>();                       //准备新加UI列表
        /// <summary>
        /// Pages already marked deleted, destroyed at the start of the next Update.
        /// </summary>
        private List<UIPageUnit>                mListReadyToDel = new List<UIPageUnit>();                       //准备删除UI列表
        /// <summary>
        /// Entry i is the 2D canvas child named after the i-th EUILayer name, and CreatePageUnit
        /// indexes it with (int)UILayer. This lines up only when the enum values run 0, 1, 2 in
        /// declaration order.
        /// </summary>
        private Transform[]                     mLayerRoots;                                                    //分层UI管理

        private Transform                       m2DUIRoot;                                                      //2DUI的Root
        private Camera                          m2DUICamera;                                                    //2DUI的Camera
        private Canvas                          m2DUICanvas;                                                    //2DUI的Canvas
        private Canvas                          mSceneCanvas;                                                   //场景UI的Canvas
        private UnityEngine.EventSystems.EventSystem    mEventSystem;                                           //确保有且只有一个EventSystem对象
        public Material                         GrayMaterial;                                                   //置灰材质



        public Transform Get2DUIRoot()
        {
            return m2DUIRoot;
        }


        public Camera Get2DUICamera()
        {
            return m2DUICamera;
        }


        public Canvas Get2DUICanvas()
        {
            return m2DUICanvas;
        }


        public UnityEngine.EventSystems.EventSystem GetEventSystem()
        {
            return mEventSystem;
        }


        #region Curd

        /// <summary>
        /// 初始化
        /// </summary>
        public bool Init()
        {
            // The scene must hold an active object named 2DUIRoot with children 2DUICamera,
            // 2DCanvas, SceneCanvas and EventSystem. If any one is absent, these lines throw
            // instead of returning false.
            m2DUIRoot = GameObject.Find("2DUIRoot").transform;
            m2DUICamera = m2DUIRoot.Find("2DUICamera").GetComponent<Camera>();
            m2DUICanvas = m2DUIRoot.Find("2DCanvas").GetComponent<Canvas>();
            mSceneCanvas = m2DUIRoot.Find("SceneCanvas").GetComponent<Canvas>();
            mEventSystem = m2DUIRoot.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>();

            string[] aUILayerArr = Enum.GetNames(typeof(EUILayer));
            mLayerRoots = new Transform[aUILayerArr.Length];
            for (int i = 0; i < aUILayerArr.Length; i++)
            {
                string aLayerName = aUILayerArr[i];
                //获取Layer下面的目录
                mLayerRoots[i] = m2DUICanvas.transform.Find(aLayerName);
                // Only a missing layer root is reported through the false return, and any roots
                // found before it stay filled.
                if (mLayerRoots[i] == null)
                {
                    Debug.LogError("TUIManager init fail! Cannot find the ui layer." + aLayerName);
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// 注册UI
        /// </summary>
        /// <param name="aUIName"></param>
        /// <param name="aUIAssetPath"></param>
        public void RegisterUI(string aUIKeyName, string aUIAssetPath)
        {
            // A second registration under the same key is ignored, so the first path is kept.
            if (mDicRegister.ContainsKey(aUIKeyName))
                return;

            UICacheUnit mCacheUnit = new UICacheUnit();
            mCacheUnit.KeyName = aUIKeyName;
            mCacheUnit.Path = aUIAssetPath;
            mDicRegister.Add(aUIKeyName, mCacheUnit);
        }


        /// <summary>
        /// 反注册UI，并从资源缓存池中卸载
        /// </summary>
        /// <param name="aUIKeyName"></param>
        public void UnRegisterUI(string aUIKeyName)
        {
            UICacheUnit aCacheUnit = null;
            if (!mDicRegister.TryGetValue(aUIKeyName, out aCacheUnit))
                return;
            if (aCacheUnit == null)
            {
                mDicRegister.Remove(aUIKeyName);
                return;
            }

            // UnloadUnusedAssets runs only when a prefab was loaded for this key, and it affects
            // every unreferenced asset, not just this one.
            if (aCacheUnit.Obj != null)
                Resources.UnloadUnusedAssets();

            mDicRegister.Remove(aUIKeyName);
        }


        /// <summary>
        /// 创建UIPageUnit
        /// </summary>
        /// <returns></returns>
        private UIPageUnit CreatePageUnit(string aUIKeyName, params object[] aParms)
        {
            UICacheUnit aCacheUnit = null;
            if (!mDicRegister.TryGetValue(aUIKeyName, out aCacheUnit))
            {
                // An unregistered key or an empty entry is logged and yields null, and nothing is
                // queued.
                Debug.LogError("TUIManager::GetUIGameObject " + aUIKeyName + " 未注册!");
                return null;
            }
            if (aCacheUnit == null)
            {
                Debug.LogError("TUIManager::GetUIGameObject Cache Unit 为空!");
                return null;
            }

            // The prefab is loaded from Resources on first use of the key, and every later page of
            // that key instantiates the same cached prefab.
            if (aCacheUnit.Obj == null)
                aCacheUnit.Obj = Resources.Load<GameObject>(aCacheUnit.Path);
            GameObject mUIObj = UnityEngine.Object.Instantiate<GameObject>(aCacheUnit.Obj);
            // Deactivated at once so nothing appears until the next Update, which activates the
            // page only if IsShowed is set.
            mUIObj.SetActive(false);

            // The prefab root must carry a TUIBasePage subclass. Its UILayer chooses the parent
            // layer, and AwakePage receives the caller's arguments before the unit is queued.
            TUIBasePage mPageUI = mUIObj.GetComponent<TUIBasePage>();
            mPageUI.UIName = aUIKeyName;
            // With worldPositionStays false, the prefab's local position, rotation and scale are
            // kept under the layer root.
            mPageUI.transform.SetParent(mLayerRoots[(int)mPageUI.UILayer], false);
            mPageUI.AwakePage(aParms);

            UIPageUnit mPageUnit = new UIPageUnit();
            mPageUnit.UIName = aUIKeyName;
            mPageUnit.IsDeleted = false;
            mPageUnit.IsShowed = false;
            mPageUnit.UIPage = mPageUI;

            mListReadyToAdd.Add(mPageUnit);

            return mPageUnit;
        }


        /// <summary>
        /// 打开UI，并自动显示出来
        /// </summary>
        /// <param name="aUIKeyName"></param>
        public TUIBasePage OpenUI(string aUIKeyName, params object[] aParms)
        {
            UIPageUnit mPageUnit = CreatePageUnit(aUIKeyName, aParms);
            if (mPageUnit == null)
                return null;
            // Setting the flag after creation is enough because the unit is only queued and Update
            // reads it later. OnShow is not called on this path; only ShowUI calls it.
            mPageUnit.IsShowed = true;
            return mPageUnit.UIPage;
        }


        /// <summary>
        /// 创建UI，但不自动显示
        /// </summary>
        /// <param name="aUIKeyName"></param>
        /// <returns></returns>
        public TUIBasePage CreateUI(string aUIKeyName, params object[] aParms)
        {
            // The page stays inactive and receives no OnUpdate until ShowUI is called on it after
            // the next Update.
            return CreatePageUnit(aUIKeyName, aParms)?.UIPage;
        }


        /// <summary>
        /// 查找UIPage
        /// </summary>
        /// <param name="aUIName"></param>
        /// <returns></returns>
        private UIPageUnit FindPageUnit(TUIBasePage aUIObj)
        {
            // Linear search by reference over live pages only.
            for (int i = 0; i < mListInitialized.Count; i++)
            {
                if (mListInitialized[i].UIPage == aUIObj)
                    return mListInitialized[i];
            }
            return null;
        }


        /// <summary>
        /// 关闭UI
        /// </summary>
        /// <param name="aUIName"></param>
        public void CloseUI(TUIBasePage aUIObj)
        {
            UIPageUnit mPageUnit = FindPageUnit(aUIObj);
            // Unknown pages, pages still waiting in the add queue and pages already closed are all
            // ignored, so closing twice queues the page only once.
            if (mPageUnit == null || mPageUnit.IsDeleted)
                return;

            mPageUnit.IsDeleted = true;
            mListReadyToDel.Add(mPageUnit);

            // OnClear runs now, but the object is only destroyed at the start of the next Update.
            aUIObj.OnClear();
        }


        /// <summary>
        /// 关闭所有UI
        /// </summary>
        public void CloseAll()
        {
            // Covers only live pages, so pages created since the last Update stay open. A page
            // already closed is skipped, so it is cleared and queued only once.
            foreach (var aUnit in mListInitialized)
            {
                if (aUnit.IsDeleted)
                    continue;
                aUnit.IsDeleted = true;
                aUnit.UIPage.OnClear();
                mListReadyToDel.Add(aUnit);
            }
        }


        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            //删除UI
            foreach (var aUnit in mListReadyToDel)
            {
                // Destroy completes at the end of the frame, but the unit leaves the live list
                // here, so it is no longer found or updated.
                GameObject.Destroy(aUnit.UIPage.gameObject);
                mListInitialized.Remove(aUnit);
            }
            mListReadyToDel.Clear();

            //新加UI
            foreach (var aUnit in mListReadyToAdd)
            {
                // Pages created hidden stay inactive yet join the live list, so ShowUI can find
                // them from now on.
                if (aUnit.IsShowed)
                    aUnit.UIPage.gameObject.SetActive(true);
                mListInitialized.Add(aUnit);
            }
            mListReadyToAdd.Clear();

            //更新所有UI
            foreach (var aUnit in mListInitialized)
            {
                //如果删除了，或者没显示则不更新
                if (aUnit.IsDeleted || !aUnit.IsShowed)
                    continue;
                // CloseUI, OpenUI and CreateUI only append to the queues, so a page may call them
                // from OnUpdate while this loop runs over the live list.
                aUnit.UIPage.OnUpdate();
            }
        }


        /// <summary>
        /// 显示UI
        /// </summary>
        /// <param name="aUIName"></param>
        public void ShowUI(TUIBasePage aUIObj)
        {
            UIPageUnit mPageUnit = FindPageUnit(aUIObj);
            if (mPageUnit == null || mPageUnit.IsDeleted)
                return;

            // A repeated show does nothing. OnShow runs before the object is activated.
            if (mPageUnit.IsShowed)
                return;
            mPageUnit.IsShowed = true;
            mPageUnit.UIPage.OnShow();
            mPageUnit.UIPage.gameObject.SetActive(true);
        }


        /// <summary>
        /// 隐藏UI
        /// </summary>
        /// <param name="aUIName"></param>
        public void HideUI(TUIBasePage aUIObj)
        {
            UIPageUnit mPageUnit = FindPageUnit(aUIObj);
            if (mPageUnit == null || mPageUnit.IsDeleted)
                return;

            // A repeated hide does nothing. OnHide runs before the object is deactivated.
            if (!mPageUnit.IsShowed)
                return;
            mPageUnit.IsShowed = false;
            mPageUnit.UIPage.OnHide();
            mPageUnit.UIPage.gameObject.SetActive(false);
        }


        /// <summary>
        /// 创建UI至场景中，不算在 UI 层级中
        /// </summary>
        /// <param name="aUIKeyName"></param>
        /// <param name="aParms"></param>
        /// <returns></returns>
        public TUIBasePage OpenSceneUI(string aUIKeyName, params object[] aParms)
        {
            // Follows the same steps as CreatePageUnit, except that the parent is the scene canvas
            // instead of a layer root and the page is always marked shown. It still joins the live
            // list, so Update, CloseUI and CloseAll treat it like any other page.
            UICacheUnit aCacheUnit = null;
            if (!mDicRegister.TryGetValue(aUIKeyName, out aCacheUnit))
            {
                Debug.LogError("TUIManager::GetUIGameObject " + aUIKeyName + " 未注册!");
                return null;
            }
            if (aCacheUnit == null)
            {
                Debug.LogError("TUIManager::GetUIGameObject Cache Unit 为空!");
                return null;
            }

            if (aCacheUnit.Obj == null)
                aCacheUnit.Obj = Resources.Load<GameObject>(aCacheUnit.Path);
            GameObject mUIObj = UnityEngine.Object.Instantiate<GameObject>(aCacheUnit.Obj);
            mUIObj.SetActive(false);

            TUIBasePage mPageUI = mUIObj.GetComponent<TUIBasePage>();
            mPageUI.UIName = aUIKeyName;
            mPageUI.transform.SetParent(mSceneCanvas.transform, false);
            mPageUI.AwakePage(aParms);

            UIPageUnit mPageUnit = new UIPageUnit();
            mPageUnit.UIName = aUIKeyName;
            mPageUnit.IsDeleted = false;
            mPageUnit.IsShowed = true;
            mPageUnit.UIPage = mPageUI;

            mListReadyToAdd.Add(mPageUnit);

            return mPageUnit.UIPage;
        }

        #endregion

    } /* class TUIManager */
} /* namespace TFramework */
