/*
 * Loading window that registers itself as Instance on Awake and shows a progress fraction on a
 * slider and as a rounded percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using Zensator;

namespace Zensator
{
    public class JWindow_Loading : JWindow_base
    {

        public static JWindow_Loading Instance;

        public Slider LoadingSlider;
        public Text LoadingPercent;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        //진행도 바 설정  0.0f ~ 1.0f 로 설정
        public void SetProgress(float progress)
        {
            LoadingSlider.value = progress;
            // An input of 0.456 shows as "46 %", because {0:0} rounds to a whole number.
            LoadingPercent.text = string.Format("{0:0} %", progress * 100.0f);
        }
    }
}
