/*
 * Stand-in for the Unity player's loop and the player's hands: runs frames at a fixed step and
 * carries out typed commands (wait, click, type, drag, show, quit) on the running scene. show
 * prints what a person would see: the active UI under both canvases, the main camera's x and the
 * actors on the map with their grid cells.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using GamePlay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UnityPlayer
{
    /// <summary>
    /// Drives the scene without a real player: Start sizes the screen, builds the scene and runs
    /// one frame. Commands that move time do so only in whole frames of FrameStep. Execute returns
    /// false once Application.Quit has been requested, and from then on RunFrames runs nothing.
    /// </summary>
    public class PlayerHost
    {
        /// <summary>
        /// Every frame gets this same step, unlike a real player, whose frame time varies, so one
        /// second of waiting is exactly 30 frames.
        /// </summary>
        public const float FrameStep = 1f / 30f;

        private TextWriter mOutput;


        public PlayerHost(TextWriter aOutput)
        {
            mOutput = aOutput;
        }


        /// <summary>
        /// 新建场景并跑第一帧
        /// </summary>
        public void Start()
        {
            // Unlike a real player, which takes the window's size, the screen size here is fixed;
            // Drag starts at its centre, (768, 360).
            Screen.width = 1536;
            Screen.height = 720;
            PlayerScene.Build();
            RunFrames(1);
        }


        public void RunFrames(int aCount)
        {
            for (int i = 0; i < aCount && !Application.IsQuitRequested; i++)
                PlayerLoop.RunFrame(FrameStep);
        }


        public void Wait(float aSeconds)
        {
            // Seconds are rounded to whole frames, so a wait under half a frame, such as 0.01 s
            // (0.3 frames), runs no frame at all.
            RunFrames((int)Math.Round(aSeconds / FrameStep));
        }


        /// <summary>
        /// 执行一行命令，返回是否继续
        /// </summary>
        public bool Execute(string aLine)
        {
            string[] tWords = aLine.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (tWords.Length == 0 || tWords[0].StartsWith("#"))
                return true;

            switch (tWords[0])
            {
                case "wait":
                    Wait(float.Parse(tWords[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(tWords[1], tWords.Length > 2 ? int.Parse(tWords[2]) : 0);
                    break;
                case "type":
                    Type(tWords[1], tWords.Length > 2 ? tWords[2] : string.Empty);
                    break;
                case "drag":
                    Drag(float.Parse(tWords[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    mOutput.Write(Show());
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    mOutput.WriteLine("unknown command: " + tWords[0]);
                    break;
            }
            return !Application.IsQuitRequested;
        }


        /// <summary>
        /// 按下一个激活且可交互的按钮，名字可以是路径的末尾
        /// </summary>
        public bool Click(string aName, int aIndex = 0)
        {
            Button tButton = Find<Button>(aName, aIndex);
            if (tButton == null || !tButton.interactable || !TakesPointer(tButton.transform))
            {
                mOutput.WriteLine($"no button to click: {aName}");
                return false;
            }
            try
            {
                tButton.onClick.Invoke();
            }
            catch (Exception tException)
            {
                Debug.LogException(tException);
            }
            RunFrames(1);
            return true;
        }


        public bool Type(string aName, string aText)
        {
            TMP_InputField tInput = Find<TMP_InputField>(aName, 0);
            if (tInput == null)
            {
                mOutput.WriteLine($"no input field: {aName}");
                return false;
            }
            tInput.text = aText;
            RunFrames(1);
            return true;
        }


        /// <summary>
        /// 按下，分几帧横向移动指针，再松开
        /// </summary>
        public void Drag(float aDeltaX)
        {
            const int Steps = 10;
            Vector3 tPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Input.SetPointer(tPosition, true);
            RunFrames(1);
            for (int i = 0; i < Steps; i++)
            {
                tPosition.x += aDeltaX / Steps;
                Input.SetPointer(tPosition, true);
                RunFrames(1);
            }
            Input.SetPointer(tPosition, false);
            RunFrames(1);
        }


        /// <summary>
        /// 激活对象上的组件，路径等于或以 aName 结尾，aIndex 选第几个
        /// </summary>
        public T Find<T>(string aName, int aIndex) where T : Component
        {
            List<T> tFound = new List<T>();
            foreach (GameObject tRoot in PlayerLoop.GetRootObjects())
            {
                if (!tRoot.activeInHierarchy)
                    continue;
                foreach (T tComponent in tRoot.GetComponentsInChildren<T>())
                {
                    string tPath = GetPath(tComponent.transform);
                    if (tPath == aName || tPath.EndsWith("/" + aName))
                        tFound.Add(tComponent);
                }
            }
            return aIndex < tFound.Count ? tFound[aIndex] : null;
        }


        /// <summary>
        /// 父节点上被关闭的 GraphicRaycaster 会挡住点击
        /// </summary>
        private static bool TakesPointer(Transform aTransform)
        {
            // No raycast is made, unlike a real pointer: UI covering the button never blocks the
            // click. Only a disabled GraphicRaycaster on the button or on any parent blocks it.
            for (Transform tNode = aTransform; tNode != null; tNode = tNode.parent)
            {
                GraphicRaycaster tRaycaster = tNode.GetComponent<GraphicRaycaster>();
                if (tRaycaster != null && !tRaycaster.enabled)
                    return false;
            }
            return true;
        }


        private static string GetPath(Transform aTransform)
        {
            string tPath = aTransform.name;
            for (Transform tParent = aTransform.parent; tParent != null; tParent = tParent.parent)
                tPath = tParent.name + "/" + tPath;
            return tPath;
        }


        public string Show()
        {
            StringBuilder tText = new StringBuilder();
            GameObject tUIRoot = GameObject.Find("2DUIRoot");
            ShowNode(tText, tUIRoot.transform.Find("2DCanvas"), 0);
            ShowNode(tText, tUIRoot.transform.Find("SceneCanvas"), 0);

            Camera tCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            tText.AppendLine(string.Format(CultureInfo.InvariantCulture, "camera x: {0:0.00}", tCamera.transform.position.x));

            GameObject tMap = GameObject.Find("Map");
            MapData tData = Resources.Load<MapData>("Map/MapData/Map");
            for (int i = 0; i < tMap.transform.childCount; i++)
            {
                Transform tChild = tMap.transform.GetChild(i);
                if (tChild.GetComponent<MapUnit>() != null || !tChild.gameObject.activeSelf)
                    continue;
                Vector3 tPos = tChild.localPosition;
                int tX = (int)Math.Floor((tPos.x - tData.GridOriginPos.x) / tData.GridSideLen);
                int tY = (int)Math.Floor((tPos.y - tData.GridOriginPos.y) / tData.GridSideLen);
                tText.AppendLine($"actor {tChild.name} at ({tX}, {tY})");
            }
            return tText.ToString();
        }


        private static void ShowNode(StringBuilder aText, Transform aNode, int aDepth)
        {
            if (!aNode.gameObject.activeSelf)
                return;
            aText.Append(new string(' ', aDepth * 2)).Append(aNode.name);

            TextMeshProUGUI tText = aNode.GetComponent<TextMeshProUGUI>();
            if (tText != null)
                aText.Append($" text \"{tText.text}\"");
            TMP_InputField tInput = aNode.GetComponent<TMP_InputField>();
            if (tInput != null)
                aText.Append($" input \"{tInput.text}\"");
            Slider tSlider = aNode.GetComponent<Slider>();
            if (tSlider != null)
                aText.Append(string.Format(CultureInfo.InvariantCulture, " slider {0:0.00}", tSlider.value));
            Image tImage = aNode.GetComponent<Image>();
            if (tImage != null && tImage.sprite != null)
                aText.Append($" image {tImage.sprite.name}");
            if (tImage != null && (tImage.fillAmount < 1f || !tImage.color.Equals(Color.white)))
                aText.Append(string.Format(CultureInfo.InvariantCulture, " fill {0:0.00} color #{1:X2}{2:X2}{3:X2}", tImage.fillAmount,
                    (int)Math.Round(tImage.color.r * 255f), (int)Math.Round(tImage.color.g * 255f), (int)Math.Round(tImage.color.b * 255f)));
            Button tButton = aNode.GetComponent<Button>();
            if (tButton != null)
                aText.Append(tButton.interactable ? " [button]" : " [button, disabled]");
            aText.AppendLine();

            for (int i = 0; i < aNode.childCount; i++)
                ShowNode(aText, aNode.GetChild(i), aDepth + 1);
        }

    }
}
