using UnityEngine;

namespace CS.Codes.Bean.Weapon
{
    /// <summary>
    /// Ground marker of where the pulled shell will land, shown while the weapon is pulled.
    /// </summary>
    public class MonoAimProjector : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Size is the ammo's damage_range; the marker, one unit wide, spans the blast circle.
        /// </summary>
        public void SetSize(int size)
        {
            transform.localScale = new Vector3(size * 2, 1, size * 2);
        }

        public void SetPosition(Vector3 pos)
        {
            transform.position = pos;
        }
    }
}
