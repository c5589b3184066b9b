/*
 * Builds an on-screen debug window of runtime tools. On Awake it instantiates one tool per
 * enabled, supported RuntimeToolInfo and restores saved window and tool state from PlayerPrefs. A
 * long press inside clickRect opens the window. OnGUI draws it scaled to the screen height, lets
 * it be dragged, and keeps its position as a fraction of the screen. State is written back on
 * application pause and quit, with each tool's data keyed by its info name.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix {
    public class RuntimeTools : MonoBehaviour {
        public float targetHeight = 640f;
        public float maxScale = 10f;
        public float minScale = 1f;
        public float scale = 1f;
        public float scaleDelta = 1f;
        public float x;
        public float y;
        public float headerHeight = 0.1f;
        public float currentWidth;
        public float currentHeight = 0.2f;
        public Rect clickRect = new Rect(0f, 0f, 1f, 1f);
        public bool showed;
        public float timeToOpen = 5f;
        public int windowId = 501;
        public string header = "Test";
        private readonly Dictionary<RuntimeToolInfo, RuntimeTool> _tools = new Dictionary<RuntimeToolInfo, RuntimeTool>();
        private Vector2 _scrollPosition;
        private bool _showTools;
        private bool _showClosed;
        private float _clickLength;

        private void Awake() {
            RuntimeToolInfo[] infos = DB.GetItems<RuntimeToolInfo>().Where(m => m.enabled && m.Supported()).ToArray();
            foreach (RuntimeToolInfo info in infos) {
                GameObject prefab = info.LoadPrefab();
                GameObject instance = prefab.Clone();
                instance.transform.ResetPRS(transform);
                instance.name = info.name;

                RuntimeTool tool = instance.GetComponent<RuntimeTool>();
                _tools.Add(info, tool);
            }
            Load();
        }

        private void OnApplicationPause() {
            Save();
        }

        private void OnApplicationQuit() {
            Save();
        }

        private void Update() {
            float click = 0f;
            Vector3 mousePos = Input.mousePosition;
            // Input.mousePosition counts y from the bottom while GUI rects count from the top, so
            // y is flipped before the hit test.
            mousePos.y = Screen.height - mousePos.y;
            if (Input.GetMouseButton(0) && ToScreenRect(clickRect).Contains(mousePos)) {
                // Held time accumulates only while the button stays down inside the area; any
                // other frame resets it to 0. With timeToOpen 5, the window opens after five
                // unscaled seconds of holding.
                click = _clickLength + Time.unscaledDeltaTime;
            }
            if (click >= timeToOpen) {
                click = 0f;
                Reset();
            }
            _clickLength = click;
        }

        /// <summary>
        /// Unity also calls a method named Reset when the component is reset in the editor, so that
        /// sets showed as well.
        /// </summary>
        [ContextMenu("Reset")]
        public void Reset() {
            showed = true;
        }
     
        private void OnGUI() {
            if (showed) {
                float width = currentWidth;
                float height = _showTools ? headerHeight + currentHeight : headerHeight;
                Rect rect = new Rect(x * Screen.width, y * Screen.height, width, height);
                // Scale follows the screen height: a 1280-pixel-high screen with targetHeight 640
                // and scale 1 gives 2.
                float guiScale = Screen.height / targetHeight * scale;
                GUIUtility.ScaleAroundPivot(Vector3.one * guiScale, new Vector2(rect.x, rect.y));
                rect = GUILayout.Window(windowId, rect, Show, header);
                // Clamped so the scaled window stays on screen horizontally and at least its
                // header stays on screen vertically: with a 1000-pixel-wide screen, currentWidth
                // 200 and scale 2, x is at most 600 before it becomes a fraction.
                x = Mathf.Clamp(rect.x, 0f, Screen.width - currentWidth * guiScale) / Screen.width;
                y = Mathf.Clamp(rect.y, 0f, Screen.height - headerHeight * guiScale) / Screen.height;
            }
        }

        private void Show(int id) {
            ShowHeader();
            if (_showTools) {
                ShowTools();
            }
            // Called last so the buttons get their clicks before the whole window becomes a drag
            // area.
            UnityEngine.GUI.DragWindow();
        }

        private void ShowHeader() {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("-")) {
                scale = Mathf.Max(scale - scaleDelta, minScale);
            }
            if (GUILayout.Button("+")) {
                scale = Mathf.Min(scale + scaleDelta, maxScale);
            }
            if (GUILayout.Button("_")) {
                _showTools = !_showTools;
            }
            if (GUILayout.Button("X")) {
                showed = false;
            }
            GUILayout.EndHorizontal();
        }

        private void ShowTools() {
            _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, false, false);

            // When on, closed tools are listed with their toggles too, so they can be opened.
            _showClosed = GUILayout.Toggle(_showClosed, "Add more");

            foreach (KeyValuePair<RuntimeToolInfo, RuntimeTool> pair in _tools) {
                RuntimeTool tool = pair.Value;
                if (tool.show || _showClosed) {
                    ShowToolContext(tool);
                }
                if (tool.show) {
                    // A tool that throws shows its message instead of breaking the rest of the
                    // window.
                    try {
                        tool.Show();
                    } catch (Exception e) {
                        GUILayout.Label(e.Message);
                    }
                }
            }
            GUILayout.EndScrollView();
        }

        private void ShowToolContext(RuntimeTool element) {
            GUILayout.BeginHorizontal();
            element.show = GUILayout.Toggle(element.show, element.GetHeader());
            GUILayout.EndHorizontal();
         }

        private void Load() {
            string json = PlayerPrefs.GetString("RuntimeTools");
            Hash data = Hash.FromString(json);
            // Scale falls back to 1 when absent; the other values fall back to their current field
            // values.
            scale = data.GetSingle("scale", 1f);
            showed = data.GetBool("showed", showed);
            x = data.GetSingle("xPos", x);
            y = data.GetSingle("yPos", y);
            foreach (KeyValuePair<RuntimeToolInfo, RuntimeTool> pair in _tools) {
                // Each tool gets its own child Hash under its info name, the same key Save writes.
                pair.Value.LoadState(data.GetChildOrCreate<Hash>(pair.Key.name));
            }
        }

        private void Save() {
            Hash data = new Hash();
            data.Set("scale", scale);
            data.Set("showed", showed);
            data.Set("xPos", x);
            data.Set("yPos", y);
            foreach (KeyValuePair<RuntimeToolInfo, RuntimeTool> pair in _tools) {
                pair.Value.SaveState(data.GetChildOrCreate<Hash>(pair.Key.name));
            }
            PlayerPrefs.SetString("RuntimeTools", data.ToString());
            // Writes PlayerPrefs to storage now rather than waiting for a normal exit.
            PlayerPrefs.Save();
        }

        public static Rect ToScreenRect(Rect rect) {
            int width = Screen.width;
            int height = Screen.height;
            return new Rect(rect.x * width, rect.y * height, rect.width * width, rect.height * height);
        }

        public static Rect ToRelativeRect(Rect rect) {
            // Taking the max with 1 avoids dividing by zero when a screen dimension reads 0.
            float xScale = 1f / Math.Max(1, Screen.width);
            float yScale = 1f / Mathf.Max(1, Screen.height);
            return new Rect(rect.x * xScale, rect.y * yScale, rect.width * xScale, rect.height * yScale);
        }
    }
}
