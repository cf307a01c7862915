/*
 * Shows a hint's text and, when a picture with the same id exists under m_imageGroup, a button
 * that toggles that picture. SetupHintView indexes the pictures once, and ShowView picks the one
 * for the current hint and hides all of them. OnTapShowImage flips the chosen picture, and the
 * button stays hidden while the picture is visible.
 */
using Norvelix.Core;
using Norvelix.Tween;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.PointClick
{
    public class HintView : MonoBehaviour
    {
        public static readonly string HintImageShowTweenId = "onshowhint";

        //Hint  View
        public Text m_hintText;

        public GameObject m_imageGroup;
        public GameObject m_showImgBtn;

        private HintImage m_toShowHintImage;
        // Hint Image
        private Dictionary<string, HintImage> m_hintImages = new Dictionary<string, HintImage>();

        public void SetupHintView()
        {
            m_hintText.text = string.Empty;

            // Passing true also finds inactive children. Add throws on a repeated id, so each
            // picture needs a unique m_id and setup runs once.
            var hintImages = m_imageGroup.GetComponentsInChildren<HintImage>(true);
            for (int i = 0; i < hintImages.Length; i++)
            {
                hintImages[i].Visible = false;
                m_hintImages.Add(hintImages[i].m_id, hintImages[i]);
            }
        }

        public void ShowView(string hintId, string txt)
        {
            m_hintText.text = txt;
            m_hintImages.TryGetValue(hintId, out m_toShowHintImage);
            m_showImgBtn.SetActive(m_toShowHintImage != null);

            //close all image
            foreach (var imageKv in m_hintImages)
            {
                imageKv.Value.Visible = false;
            }
        }

        public void OnTapShowImage()
        {
            if(null == m_toShowHintImage)
            {
                return;
            }
            m_toShowHintImage.Visible = !m_toShowHintImage.Visible;
            m_showImgBtn.SetActive(!m_toShowHintImage.Visible);
        }
    }
}
