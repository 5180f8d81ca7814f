/*
 * Butterfly whose wings get one colour picked at random on enable; each click tweens both wings
 * over 0.8 seconds to the next colour in a fixed cycle through possibleColors.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace BRIRENIX
{
    public class A1072_ClickOnButterflyAnimation : A1070_ClickOnAnimation
    {
        public List<Color> possibleColors = new List<Color>();
        public SpriteRenderer img_butterflyWingL;
        public SpriteRenderer img_butterflyWingR;
        /// <summary>
        /// Filled in Awake in list order and rotated by ChangeColor, which gives a round-robin
        /// cycle.
        /// </summary>
        private  Queue<Color> colorQueue = new Queue<Color>();

        private void Awake()
        {
            foreach (Color color in possibleColors)
            {
                colorQueue.Enqueue(color);
            }
        }

        private void OnEnable()
        {
            var rnd = Random.Range(0, possibleColors.Count);
            img_butterflyWingL.color = possibleColors[rnd];
            img_butterflyWingR.color = possibleColors[rnd];
        }

        protected override void PlayAnimation()
        {
            ChangeColor();
        }

        private void ChangeColor()
        {
            // Dequeue followed by enqueue keeps every colour in the queue. If the next colour
            // equals the current wing colour it is skipped once; e.g. with A, B, C queued and
            // wings at A, B is used. The comparison reads the left wing's live colour, which may
            // be mid-tween.
            var color = colorQueue.Dequeue();
            colorQueue.Enqueue(color);

            if (img_butterflyWingL.color == color)
            {
                color = colorQueue.Dequeue();
                colorQueue.Enqueue(color);
            }

            img_butterflyWingL.DOColor(color, 0.8f);
            img_butterflyWingR.DOColor(color, 0.8f);
        }
    }
}
