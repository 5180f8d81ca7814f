/*
 * Picks one of eight speech-bubble variants so that it does not overlap known obstacles, shows
 * only that variant, and registers it as a game-world obstacle while enabled so that other bubbles
 * avoid it. The pick happens on enable only while CurrentSpeach is null; after that, later enables
 * reuse it. Overlap with canvas obstacles is tested in screen space, and overlap with game-world
 * obstacles is tested in world space. SetText writes to every label, so the chosen variant shows
 * the text whichever one it is.
 */
using System.Linq;
using DG.Tweening;
using Syvadex;
using TMPro;
using UnityEngine;

namespace BRIRENIX {
    public class P1022_SpeachbubbleOrientator : MonoBehaviour
    {
        public RectTransform Speach1;
        public RectTransform Speach2;
        public RectTransform Speach3;
        public RectTransform Speach4;
        public RectTransform Speach5;
        public RectTransform Speach6;
        public RectTransform Speach7;
        public RectTransform Speach8;
        /// <summary>
        /// This holds the chosen variant. It is also the rect added to P1020_Obstacles on enable
        /// and removed from it on disable.
        /// </summary>
        public RectTransform CurrentSpeach;
        
        public TextMeshProUGUI Label1;
        public TextMeshProUGUI Label2;
        public TextMeshProUGUI Label3;
        public TextMeshProUGUI Label4;
        public TextMeshProUGUI Label5;
        public TextMeshProUGUI Label6;
        public TextMeshProUGUI Label7;
        public TextMeshProUGUI Label8;
        public TextMeshProUGUI CurrentLabel;

        public void SetText(string text)
        {
            // All eight labels get the text, so it is already in place on whichever variant
            // OrientateToFreeSpeach picks.
            Label1.text = text;
            Label2.text = text;
            Label3.text = text;
            Label4.text = text;
            Label5.text = text;
            Label6.text = text;
            Label7.text = text;
            Label8.text = text;
        }
        
        void OnEnable(){
            // The variant is picked before this bubble registers itself, so its own rect is not
            // yet among the game-world obstacles when Taken checks them.
            if (CurrentSpeach == null)
            {
                OrientateToFreeSpeach();
            }

            P1020_Obstacles.instance.AddGameWorldObstacle(CurrentSpeach);
        }

        void OnDisable(){
            // This removes the same rect that OnEnable added, because CurrentSpeach does not
            // change between the two calls.
            P1020_Obstacles.instance.RemoveGameWorldObstacle(CurrentSpeach);
        }

        private void Orientate(RectTransform speach)
        {
            // Only the matching variant's GameObject stays active, and CurrentLabel is pointed at
            // its label. A rect that matches none of the eight leaves every variant inactive and
            // CurrentLabel unchanged.
            CurrentSpeach = speach;

            Speach1.gameObject.SetActive(CurrentSpeach == Speach1);
            Speach2.gameObject.SetActive(CurrentSpeach == Speach2);
            Speach3.gameObject.SetActive(CurrentSpeach == Speach3);
            Speach4.gameObject.SetActive(CurrentSpeach == Speach4);
            Speach5.gameObject.SetActive(CurrentSpeach == Speach5);
            Speach6.gameObject.SetActive(CurrentSpeach == Speach6);
            Speach7.gameObject.SetActive(CurrentSpeach == Speach7);
            Speach8.gameObject.SetActive(CurrentSpeach == Speach8);

            if (CurrentSpeach == Speach1)
            {
                CurrentLabel = Label1;
            }
            if (CurrentSpeach == Speach2)
            {
                CurrentLabel = Label2;
            }
            if (CurrentSpeach == Speach3)
            {
                CurrentLabel = Label3;
            }
            if (CurrentSpeach == Speach4)
            {
                CurrentLabel = Label4;
            }
            if (CurrentSpeach == Speach5)
            {
                CurrentLabel = Label5;
            }
            if (CurrentSpeach == Speach6)
            {
                CurrentLabel = Label6;
            }
            if (CurrentSpeach == Speach7)
            {
                CurrentLabel = Label7;
            }
            if (CurrentSpeach == Speach8)
            {
                CurrentLabel = Label8;
            }
        }

        private void OrientateToFreeSpeach()
        {
            // Variants are tried in the order 5, 1, 7, 3, 6, 2, 8, 4, and the first free one is
            // kept. For example, if 5 and 1 overlap obstacles but 7 does not, 7 stays chosen. If
            // all eight are taken, 4 is left chosen without a further check.
            Orientate(Speach5);
            if (Taken(CurrentSpeach))
            {
                Orientate(Speach1);
                if (Taken(CurrentSpeach))
                {
                    Orientate(Speach7);
                    if (Taken(CurrentSpeach))
                    {
                        Orientate(Speach3);
                        if (Taken(CurrentSpeach))
                        {
                            Orientate(Speach6);
                            if (Taken(CurrentSpeach))
                            {
                                Orientate(Speach2);
                                if (Taken(CurrentSpeach))
                                {
                                    Orientate(Speach8);
                                    if (Taken(CurrentSpeach))
                                    {
                                        Orientate(Speach4);
                                    }
                                }
                            }
                        }
                    }
                }              
            }
        }
        
        private bool Taken(RectTransform speach){

            // check canvas obstacles
            var overlapsCanvasObstacle = P1020_Obstacles.instance.CanvasObstacles.Any(canvasObstacle => GetScreenRectFromCanvas(canvasObstacle).Overlaps(GetScreenRectFromGameWorld(speach)));
            // A variant counts as taken if its projected screen rect overlaps the screen rect of
            // any canvas obstacle, or if its world rect overlaps the world rect of any game-world
            // obstacle. The game-world test runs only when no canvas obstacle overlaps.
            return overlapsCanvasObstacle || P1020_Obstacles.instance.GameWorldObstacles.Any(gameWorldObstacle => GetWorldRect(gameWorldObstacle).Overlaps(GetWorldRect(speach)));
        }

        private static Rect GetWorldRect(RectTransform rectTransform)
        {
            // The rect is built from corners 0, 1 and 3, which GetWorldCorners returns as
            // bottom-left, top-left and bottom-right, and z is dropped. For example, corners
            // (0,0), (0,2), (4,2), (4,0) give a 4×2 rect at the origin.
            var corners = GetWorldCorners(rectTransform);
            var bottomLeft = corners[0];
            var widthHeight = new Vector2(corners[3].x - corners[0].x, corners[1].y - corners[0].y);
            return new Rect(bottomLeft, widthHeight);
        }
        
        private Rect GetScreenRectFromGameWorld(RectTransform rectTransform)
        {
            // The bubble's world corners are projected through the main camera into screen pixels,
            // so they can be compared with canvas obstacles.
            var corners = GetScreenCornersFromGameWorld(rectTransform);
            var bottomLeft = corners[0];
            var widthHeight = new Vector2(corners[3].x - corners[0].x, corners[1].y - corners[0].y);
            return new Rect(bottomLeft, widthHeight);
        }
        
        private Rect GetScreenRectFromCanvas(RectTransform rectTransform)
        {
            var corners = GetScreenCornersFromCanvas(rectTransform);
            var bottomLeft = corners[0];
            var widthHeight = new Vector2(corners[3].x - corners[0].x, corners[1].y - corners[0].y);
            return new Rect(bottomLeft, widthHeight);
        }
        
        private static Vector3[] GetWorldCorners(RectTransform rectTransform)
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            return corners;
        }

        private Vector3[] GetScreenCornersFromGameWorld(RectTransform rectTransform)
        {
            return GetWorldCorners(rectTransform).Select(GameWorldToScreenPoint).ToArray();
        }

        private Vector3[] GetScreenCornersFromCanvas(RectTransform rectTransform)
        {
            return GetWorldCorners(rectTransform).Select(CanvasToScreenPoint).ToArray();
        }

        private Vector3 GameWorldToScreenPoint(Vector3 worldPoint){
            // Camera.main is looked up on each call, so a camera tagged MainCamera has to exist.
            return Camera.main.WorldToScreenPoint(worldPoint);  
        }
        
        private Vector3 CanvasToScreenPoint(Vector3 worldPoint){
            // With a null camera, RectTransformUtility takes the point as already being in screen
            // space, which matches an overlay canvas.
            return RectTransformUtility.WorldToScreenPoint(null, worldPoint);  
        }
    }
}
