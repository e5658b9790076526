/*
 * Places a floating text value over a world position on the overlay canvas, styles it by value
 * type and plays a jump animation. A coroutine can also fire a "Jump" trigger on a list of objects
 * one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class ValueDisplayer : DisplayerBase
    {
        public Text value;
        public Image icon;
        public List<GameObject> displayOB = new List<GameObject>() { };
        public List<SpriteRenderer> sprte_renderer = new List<SpriteRenderer>() { };
        private int display_count;
        [SerializeField]
        private List<Sprite> blue_Text = new List<Sprite>() { };
        [SerializeField]
        private List<Sprite> red_Text = new List<Sprite>() { };
        [SerializeField]
        private List<Sprite> greed_Text = new List<Sprite>() { };
        [SerializeField]
        private Sprite goldIcon;
        [SerializeField]
        private Sprite ManaIcon;

        public void Init(string str, Vector3 position, EWordType value_type)
        {
            // The point goes from world to screen through the main camera, then to the canvas's
            // local space through the canvas camera, then back to world space so
            // transform.position lands over the target.
            Vector3 vec = Camera.main.WorldToScreenPoint(position);
            vec.z = 10f;
            Vector2 screenPoint = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform, vec, OverlapUIManager.Instance.myCanvas.worldCamera, out screenPoint);
            vec = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(screenPoint);

            transform.position = vec;

            string str_ani = "JumpQuick";

            Color color = new Color(255, 255, 255, 255);
            // HP_Add uses the gold icon, heal color and "Jump2". HP_Minus uses the gold icon and
            // damage color. Mana uses the mana icon and color, with "Jump2" only for text starting
            // with '+', so its string must be non-empty. Other types keep the icon and starting
            // color, and every case without "Jump2" plays "JumpQuick".
            switch (value_type)
	        {
		        case EWordType.HP_Add:
                    this.icon.sprite = goldIcon;
                    color = BattleDisplayUtilities.HEAL_COLOR;
                    str_ani = "Jump2";
                    break;
                case EWordType.HP_Minus:
                    this.icon.sprite = goldIcon;
                    color = BattleDisplayUtilities.DAMAGE_COLOR;
                    break;
                case EWordType.Mana:
                    this.icon.sprite = ManaIcon;
                    color = BattleDisplayUtilities.MANA_COLOR;
                    if (str[0] == '+')
                    {
                        str_ani = "Jump2";
                    }
                    break;
                case EWordType.Other:
                    break;
                default:
                    break;
	        }
            this.value.color = new Color(color.r, color.g, color.b, color.a);
            this.value.text = str;

            transform.GetComponent<Animator>().SetTrigger(str_ani);
        }

        IEnumerator WordJump()
        {
            // Each pass triggers the next object, waits a fixed update and a frame, then restarts
            // itself until display_count reaches the list size; display_count is not reset here,
            // so it must be below the count when started.
            displayOB[display_count].GetComponent<Animator>().SetTrigger("Jump");
            display_count++;
            yield return new WaitForFixedUpdate();
            yield return null;
            if (display_count < displayOB.Count)
            {
                StartCoroutine(WordJump());
            }
        }
    }
}
