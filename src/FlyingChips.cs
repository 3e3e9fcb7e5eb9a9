/*
 * New clones this chip object under the same parent, sets its label and animates it from one
 * transform's position to another's. After a 1.5 delay it stops the clone's animation and destroys
 * the clone. The first enabled instance registers itself as the table's flyingChips, and it clears
 * that slot only if it still holds it when disabled.
 */
using UnityEngine;
using static Interpolate;
using UnityEngine.UI;

public class FlyingChips : MonoBehaviour
{
    public GameTable table;
    public Text text;
    Position anim;

    void OnEnable()
    {
        if (table.flyingChips == null)
        {
            table.flyingChips = this;
        }
    }

    void OnDisable()
    {
        if (table.flyingChips == this)
        {
            table.flyingChips = null;
        }
    }

    public void New(string text, Transform from, Transform to)
    {
        FlyingChips fc = Instantiate(this, transform.parent, true);
        fc.transform.localScale = Vector3.one;
        fc.text.text = text;
        fc.anim = new Position(fc.transform, from.position, to.position, 1);

        new Delayed.Action<FlyingChips>((_fc) =>
        {
            fc.anim.Stop();
            Destroy(_fc.gameObject);
        }, fc, 1.5f);

    }
}
