/*
 * Holds a pipe item's direction, velocity, spawn radius and water settings in one serializable
 * struct. The Item overrides convert that struct to and from JSON with Unity's JsonUtility.
 */
using UnityEngine;

public class Pipe : Item
{
    public enum Direction
    {
        Top,
        Right,
        Bottom,
        Left
    }
    [System.Serializable]
    public struct Data
    {
        public Direction direction;
        public float velocity;
        public float spawnRadius;
        public float waterInterval;
        public int waterCount;
    }

    public Data data;

    public override void Deserialize(string data)
    {
        this.data = JsonUtility.FromJson<Data>(data);
    }

    public override string Serialize()
    {
        return JsonUtility.ToJson(data);
    }
}
