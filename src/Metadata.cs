/*
 * Stores a level's ink amount and hint strokes and round-trips them through JSON with Unity's
 * JsonUtility.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class Metadata : Item
{
    [Serializable]
    public struct Data
    {
        public float ink;
        public Hint[] hints;
    }

    [Serializable]
    public struct Hint
    {
        public Vector3 position;
        public float rotation;
        public Vector2[] points;
    }

    public Data data;

    public override void Deserialize(string data)
    {
        // FromJson builds a fresh struct, so fields missing from the JSON come back as zero or
        // null.
        this.data = JsonUtility.FromJson<Data>(data);
    }

    public override string Serialize()
    {
        return JsonUtility.ToJson(data);
    }
}
