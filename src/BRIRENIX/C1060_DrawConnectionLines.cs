/*
 * Draws each connection as a pooled LineRenderer keyed by connection ID, and animates it in and
 * out through coroutines that run on this component. Event handlers look up or fetch a renderer,
 * then start a C1061_ConnectionLineAnimator coroutine. That coroutine calls back into this drawer
 * for path points, gradient, width and RemoveLine. A renderer is either active in the dictionary
 * or inactive in the reuse queue. RemoveLine moves it from the first to the second, and
 * GetRenderer moves it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class C1060_DrawConnectionLines : MonoBehaviour
    {
        /// <summary>
        /// Dashes per path cell; for example, a 4-cell path gets 4 * 5 = 20 dashes.
        /// </summary>
        private const int DASHDENSITY = 5;
        /// <summary>
        /// Names of shader properties on the line material, written through Renderer.material,
        /// which gives each renderer its own material instance.
        /// </summary>
        private const string S_IsDashed = "_IsDashed";
        private const string S_dashCount = "_DashCount";

        public Material lineMaterial;

        /// <summary>
        /// Active renderers by connection ID; an ID has at most one renderer, and GetRenderer
        /// returns the same one while it stays here.
        /// </summary>
        private Dictionary<string,LineRenderer> renderers = new Dictionary<string, LineRenderer>();
        /// <summary>
        /// Released renderers waiting for reuse; they keep their last width, gradient and dash
        /// values until a new animation sets them again.
        /// </summary>
        private Queue<LineRenderer> usableRenderers = new Queue<LineRenderer>();

        private C1061_ConnectionLineAnimator animator;

        public float lineWidth = 0.2f;
        public int lineLayer = 50;

        private void Awake()
        {
            // Built in Awake because it needs this drawer, and Awake runs before OnEnable can
            // deliver any event that uses it.
            animator = new C1061_ConnectionLineAnimator(this);
        }

        private void OnEnable()
        {
            // Registering in OnEnable and unregistering in OnDisable keeps a disabled drawer from
            // handling events.
            E1010_Events.Reset.Register(Reset);
            
            E1010_Events.AnimateConnectionLine.Register(AnimateConnectionLine);
            E1010_Events.AnimateRemoveConnectionLine.Register(AnimateRemoveConnectionLine);
            E1010_Events.OnConnectionRemoved.Register(RemoveLine);
        }
        private void OnDisable()
        {
            E1010_Events.Reset.Unregister(Reset);

            E1010_Events.AnimateConnectionLine.Unregister(AnimateConnectionLine);
            E1010_Events.AnimateRemoveConnectionLine.Unregister(AnimateRemoveConnectionLine);
            E1010_Events.OnConnectionRemoved.Unregister(RemoveLine);
        }
        private void Reset()
        {
            // Stopping coroutines first keeps running animations from touching destroyed
            // renderers; their done callbacks are then never invoked.
            StopAllCoroutines();
            var renderersList = renderers.Values.ToList();
            for (int i = 0; i < renderersList.Count; i++)
            {
                var renderer = renderersList[i];
                // A renderer whose object Unity has already destroyed compares equal to null, so
                // it is skipped.
                if (renderer != null)
                {
                    Destroy(renderer.gameObject);
                }
            }
            renderers.Clear();
            // Pooled renderers are inactive objects; they are destroyed as well.
            foreach (var pooled in usableRenderers)
            {
                Destroy(pooled.gameObject);
            }
            usableRenderers.Clear();
        }
        public void RemoveLine(C2010_Connection _connection)
        {
            RemoveLine(_connection.ConnectionID);
        }
        public void RemoveLine(string _id)
        {
            // An unknown ID returns quietly, so removing the same line twice does no harm.
            if (!renderers.ContainsKey(_id))
            {
                return;
            }
            LineRenderer renderer = renderers[_id]; 
            renderers.Remove(_id);
            // The renderer is hidden and emptied, so a reused one shows no stale points before
            // DrawPathLines fills it again.
            renderer.gameObject.SetActive(false);
            renderer.positionCount = 0;
            renderer.SetPositions(new Vector3[0]);
            usableRenderers.Enqueue(renderer);        
        }
        /// <summary>
        /// Builds path.Count + 2 points: an edge point between the start cell and the first path
        /// cell, each path cell's CellToWorld position, and an edge point between the target cell
        /// and the last path cell. For example, 3 cells give 5 points. _path must hold at least one
        /// cell, because First and Last throw on an empty list.
        /// </summary>
        public void DrawPathLines(LineRenderer _renderer, List<Vector3Int> _path, Vector3Int _startPos, Vector3Int _targetPos,bool _isDashed)
        {
            List<Vector3> worldPositions = new List<Vector3>();
            Tilemap tilemap = M2010_TilemapKeeper.instance.GetConnectionTilemap();
            var startPos = tilemap.CellToWorld(_startPos);
            var nextPos = U1000_TilemapUtilities.GetWorldSpaceCenter(_startPos,_path.First(), tilemap);
            worldPositions.Add(nextPos);

            foreach (var pos in _path)
            {
                startPos = tilemap.CellToWorld(pos);
                worldPositions.Add(startPos);
            }
            
            var firstPos = tilemap.CellToWorld(_targetPos);
            var lastPos = U1000_TilemapUtilities.GetWorldSpaceCenter(_targetPos, _path.Last(), tilemap);
            worldPositions.Add(lastPos);
            
            // The dash flag is always written, so a reused renderer that was dashed becomes solid
            // again; the count changes only for dashed lines.
            SetDashed(_renderer,_isDashed);
            if (_isDashed)
            {
                SetDashCount(_renderer,_path.Count*DASHDENSITY);
            }

            _renderer.positionCount = worldPositions.Count;
            _renderer.SetPositions(worldPositions.ToArray());
        }

        public void AnimateConnectionLine(C2010_Connection _connection, Action<C2010_Connection> _AnimationDoneCallback, Vector3Int _originPos)
        {
            // A renderer that already exists means the line is already drawn, so the callback runs
            // at once and no second animation starts.
            if (renderers.ContainsKey(_connection.ConnectionID))
            {
                _AnimationDoneCallback.Invoke(_connection);
                return;
            }

            // Picks the end of the changeable path on the origin's side; the animator compares it
            // with the path start to decide whether to reverse.
            Vector3Int startPos =_originPos == _connection.GetStartPos()?_connection.GetChangeablePathStart():_connection.GetChangeablePathEnd();
            LineRenderer renderer = GetRenderer(_connection.ConnectionID);
            // The connection goes in both as the value handed to the callback and as the
            // connection to draw.
            StartCoroutine(animator.AnimateConnectionLine(_connection, _AnimationDoneCallback, _connection, startPos, renderer));
        }
        public void AnimateRemoveConnectionLine(C2010_Connection _connection, Action<C2010_Connection> _AnimationDoneCallback)
        {
            // With no renderer there is nothing to shrink; a null callback is allowed here.
            if (!renderers.ContainsKey(_connection.ConnectionID))
            {
                _AnimationDoneCallback?.Invoke(_connection);
                return;
            }
            // A null callback becomes a no-op because the remove animation invokes it without a
            // null check.
            _AnimationDoneCallback ??= (C2010_Connection _) => { };
            LineRenderer renderer = GetRenderer(_connection.ConnectionID);

            // The method group resolves to the C2010_Connection overload of RemoveLine, which
            // returns the renderer to the queue at the end.
            StartCoroutine(animator.AnimateRemoveConnectionLine(_connection, _AnimationDoneCallback, RemoveLine, renderer));
        }
        public void SetGradient(LineRenderer _renderer, float _filledPercent)
        {
            // With alpha 1 up to _filledPercent and 0 at the end, a fixed-mode gradient shows the
            // line from its start up to that fraction; for example, 0.4 shows the first 40%.
            _renderer.colorGradient = GetGradient(_filledPercent);
        }
        public void SetWidth(LineRenderer _renderer, float _width)
        {
            _renderer.widthMultiplier = _width;
        }

        public void SetDashed(LineRenderer _renderer, bool _isDashed)
        {
            _renderer.material.SetFloat(S_IsDashed,_isDashed?1:0);
        }
        public void SetDashCount(LineRenderer _renderer, int dashCount)
        {
            _renderer.material.SetFloat(S_dashCount, dashCount);
        }

        /// <summary>
        /// Order of lookup: the renderer already mapped to the ID, then a queued one, then a new
        /// one; whichever is chosen is mapped and activated.
        /// </summary>
        private LineRenderer GetRenderer(string _id)
        {
            if (renderers.ContainsKey(_id))
            {
                return renderers[_id];
            }
            LineRenderer renderer;
            if (usableRenderers.Count > 0)
            {
                renderer = usableRenderers.Dequeue();
            }
            else
            {
                renderer = CreateRenderer(_id);
            }
            renderers[_id]= renderer;
            renderer.gameObject.SetActive(true);

            return renderer;
        }
        private LineRenderer CreateRenderer(string _id)
        {
            GameObject objectLine = new GameObject();
            LineRenderer lineRenderer = objectLine.AddComponent<LineRenderer>();
            lineRenderer.material = lineMaterial;
            lineRenderer.widthMultiplier = lineWidth;
            lineRenderer.sortingOrder = lineLayer;
            // A filled percent of 1 makes a new line fully visible.
            lineRenderer.colorGradient = GetGradient(1);
            
            
            return lineRenderer;
        }
        private Gradient GetGradient(float _filledPercent)
        {
            Gradient gradient = new Gradient();
            // Fixed mode switches alpha sharply at the key times instead of blending, so the
            // visible part ends abruptly.
            gradient.mode = GradientMode.Fixed;
            gradient.SetKeys(
                new GradientColorKey[2] {
                    new GradientColorKey(Color.white, 0),
                    new GradientColorKey(Color.white, 1)
                },
                new GradientAlphaKey[3] {
                    new GradientAlphaKey(1,0),new GradientAlphaKey(1,_filledPercent), new GradientAlphaKey(0,1)
                }
                );
            
            return gradient;
        }
    }
    /// <summary>
    /// Each animation keeps its own current width, so overlapping animations on one animator don't
    /// change each other's width; the base width is the drawer's lineWidth.
    /// </summary>
    public class C1061_ConnectionLineAnimator
    {
        C1060_DrawConnectionLines lineDrawer;
        /// <summary>
        /// Read on every call, so changes to the drawer's lineWidth apply to animations already
        /// running.
        /// </summary>
        private float lineWidth => lineDrawer.lineWidth;
        private float defaultPercent = 1f;
        private float overshootPercent = 1.2f;

        public C1061_ConnectionLineAnimator(C1060_DrawConnectionLines _lineDrawer)
        {
            lineDrawer = _lineDrawer;
        }
        /// <summary>
        /// T lets callers choose what the callback receives; the drawer passes the connection
        /// itself.
        /// </summary>
        public IEnumerator AnimateConnectionLine<T>(T _returnValue,Action<T> _AnimationDoneCallback, C2010_Connection _connection, Vector3Int _originPosition, LineRenderer _renderer)
        {
            // With no changeable path nothing is drawn: the renderer goes back to the pool and the
            // callback runs at once.
            if (_connection.GetChangeablePath() == null)
            {
                lineDrawer.RemoveLine(_connection);
                _AnimationDoneCallback?.Invoke(_returnValue);
                yield break;
            }
            
            // The path is copied so that Reverse below does not reorder the connection's own list.
            var changeablePath = _connection.GetChangeablePath();
            var animatedPath = new List<Vector3Int>();
            animatedPath.AddRange(changeablePath);
            var startPos = _connection.GetChangeablePathStart();
            var endPos = _connection.GetChangeablePathEnd();
            
            // When the origin is the far end, the path and its endpoints are swapped so the line
            // is revealed starting from the origin.
            if (startPos != _originPosition)
            {
                animatedPath.Reverse();
                startPos = _connection.GetChangeablePathEnd();
                endPos = _connection.GetChangeablePathStart();
            }

            // Only a correct and ready connection is drawn and animated; otherwise the renderer goes
            // back to the pool and the callback runs at once.
            if (_connection.IsCorrectAndReady())
            {
                lineDrawer.DrawPathLines(_renderer, animatedPath, startPos, endPos,_connection.HasDashedLine());
                // The line starts at 65% of the base width and widens after the reveal.
                float currentWidthPercent = 0.65f;
                lineDrawer.SetWidth(_renderer, lineWidth * currentWidthPercent);
                
                // Reveal time grows with path length; for example, 10 cells at a speed of 20 take
                // 0.5 s.
                float lerpTime = changeablePath.Count / G3020_SettingsManager.GetSettings().lineDrawingSpeed.Value;
                float currentLerpTime = 0f;

                //draw line
                while (currentLerpTime < lerpTime)
                {
                    currentLerpTime += Time.deltaTime;
                    float currentLerpPercent = currentLerpTime / lerpTime;
                    lineDrawer.SetGradient(_renderer, currentLerpPercent);
                    yield return null;
                }
                // The callback fires as soon as the reveal ends, before the width animation.
                _AnimationDoneCallback?.Invoke(_returnValue);
                // Sets exactly 1 because the last loop step's percent can go past 1.
                lineDrawer.SetGradient(_renderer, 1f);


                // Grows from 0.65 to 1.2 times the base width over 1 s, then settles to 1.0 over
                // 0.25 s.
                lerpTime = 1f;
                currentLerpTime = 0f;
                //grow
                while (currentLerpTime < lerpTime)
                {
                    currentLerpTime += Time.deltaTime;
                    float currentLerpPercent = currentLerpTime / lerpTime;
                    lineDrawer.SetWidth(_renderer, lineWidth * Mathf.Lerp(currentWidthPercent, overshootPercent, currentLerpPercent));
                    yield return null;
                }

                //settle
                lerpTime = 0.25f;
                currentLerpTime = 0f;
                currentWidthPercent = overshootPercent;
                while (currentLerpTime < lerpTime)
                {
                    currentLerpTime += Time.deltaTime;
                    float currentLerpPercent = currentLerpTime / lerpTime;
                    lineDrawer.SetWidth(_renderer, lineWidth * Mathf.Lerp(currentWidthPercent, defaultPercent, currentLerpPercent));
                    yield return null;
                }
                // Ends at exactly the base width, because frame steps rarely land on the final
                // value.
                lineDrawer.SetWidth(_renderer, lineWidth);
            }
            else
            {
                // A connection that is not correct and ready is not shown; its renderer is
                // released at once.
                lineDrawer.RemoveLine(_connection);
                _AnimationDoneCallback?.Invoke(_returnValue);
            }
        }
        public IEnumerator AnimateRemoveConnectionLine(C2010_Connection _connection, Action<C2010_Connection> _AnimationDoneCallback, Action<C2010_Connection> _RemoveLine, LineRenderer _renderer)
        {
			string id = _connection.ConnectionID;

            //grow
            float lerpTime = 0.15f;
            float currentLerpTime = 0f;
            float currentWidthPercent = defaultPercent;
            while (currentLerpTime < lerpTime)
            {
                currentLerpTime += Time.deltaTime;
                float currentLerpPercent = currentLerpTime / lerpTime;
                lineDrawer.SetWidth(_renderer, lineWidth * Mathf.Lerp(currentWidthPercent, overshootPercent, currentLerpPercent));
                yield return null;
            }

            //settle
            lerpTime = 0.35f;
            currentLerpTime = 0f;
            currentWidthPercent = overshootPercent;
            while (currentLerpTime < lerpTime)
            {
                currentLerpTime += Time.deltaTime;
                float currentLerpPercent = currentLerpTime / lerpTime;
                lineDrawer.SetWidth(_renderer, lineWidth * Mathf.Lerp(currentWidthPercent, 0, currentLerpPercent));
                yield return null;
            }
            lineDrawer.SetWidth(_renderer, 0);

            // The line goes back to the queue before the callback runs, so the callback finds no
            // renderer for this ID.
            _RemoveLine(_connection);
            _AnimationDoneCallback(_connection);
        }
    }
}
