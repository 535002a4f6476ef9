/*
 * A level piece that a level file stores as text: Pipe and Metadata keep their data as JSON.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public virtual string Serialize()
    {
        return string.Empty;
    }

    public virtual void Deserialize(string data)
    {
    }
}
