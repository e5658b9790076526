/*
 * Makes a head UI element follow an anchor transform's world position every frame.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class UI_HeadInfomationBase : MonoBehaviour
    {
        [SerializeField]
        protected Transform anchorPoint;

        public void SetAnchor(Transform anchorPoint)
        {
            this.anchorPoint = anchorPoint;
            // A null anchor destroys the element instead of leaving it with nothing to follow.
            if (this.anchorPoint == null)
            {
                DestroyGameObject();
            }
        }

        public void DestroyGameObject()
        {
            Destroy(gameObject);
        }

        void Update()
        {
            // An anchor destroyed later also reads as null here, so the element stops moving but
            // stays in the scene.
            if (anchorPoint == null)
            {
                return;
            }

            transform.position = anchorPoint.position;
        }
    }
}
