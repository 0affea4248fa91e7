/*
 * Selectable chip button. A left click clears the Animator "Selected" flag on every CasinoChip in
 * the scene and sets it on this one. It then stores ChipValue in
 * Static_RuntimeVariable.SelectedChip and plays the click sound. PlayCards adds that stored value
 * on each left click of a bet cell. Hovering fires the "MouseHover" trigger, and clicks are
 * ignored while LockUserInput is set.
 */
using UnityEngine;
using Assets.scripts.Utility;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.scripts.Common
{
    [RequireComponent(typeof(AudioSource))]
    [ExecuteInEditMode]
    public class CasinoChip : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
    {
        [SerializeField]
        public int ChipValue;
        [SerializeField]
        public Text txtChipText;
        [SerializeField]
        public AudioClip ClipClick;
        Animator m_Animator;
        AudioSource audioSource;

        void Start()
        {
            txtChipText.text = ChipValue.ToString();

            m_Animator = this.gameObject.GetComponent<Animator>();
            audioSource = this.GetComponent<AudioSource>();

            // Re-marks the chip whose value matches the stored selection, so the highlight
            // survives this chip being recreated, for example when its scene loads again.
            if (ChipValue == Static.Static_RuntimeVariable.SelectedChip)
                m_Animator.SetBool("Selected", true);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            m_Animator.SetTrigger("MouseHover");
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Static.Static_RuntimeVariable.LockUserInput) return;

            if (eventData.button == PointerEventData.InputButton.Left) //Left Click
            {
                foreach (var chip in FindObjectsOfType<CasinoChip>())
                    chip.GetComponent<Animator>().SetBool("Selected", false);

                m_Animator.SetBool("Selected", true);

                Static.Static_RuntimeVariable.SelectedChip = ChipValue;
                txtChipText.text = ChipValue.ToString();

                audioSource.PlayOneShot(ClipClick);
            }
        }
    }
}
