// Stand-in for the analytics SDK (TJGsa): no analytics server is reachable here; each event is
// logged and kept in Events for reading.
using System.Collections.Generic;
using UnityEngine;

namespace VELMENEX.DevKit
{
    public static class TJGsa
    {
        public class Param
        {
            public string id;
            public float price;
            public int amount;
            public int coin;
            public int source;
            public float cash;
            public Dictionary<string, string> dic = new Dictionary<string, string>();
        }

        /// <summary>Every event sent, e.g. "Event home levelNum=3", "Bonus coin=100 source=4".</summary>
        public static readonly List<string> Events = new List<string>();

        public static void Event(Param param) { Record("Event", param); }
        public static void Bonus(Param param) { Record("Bonus", param); }
        public static void Pay(Param param) { Record("Pay", param); }
        public static void Buy(Param param) { Record("Buy", param); }
        public static void LevelStart(Param param) { Record("LevelStart", param); }
        public static void LevelFinish(Param param) { Record("LevelFinish", param); }
        public static void LevelFail(Param param) { Record("LevelFail", param); }

        internal static void Record(string kind, Param param)
        {
            string line = kind;
            if (param.id != null) line += " " + param.id;
            if (param.price != 0) line += " price=" + param.price;
            if (param.amount != 0) line += " amount=" + param.amount;
            if (param.coin != 0) line += " coin=" + param.coin;
            if (param.source != 0) line += " source=" + param.source;
            if (param.cash != 0) line += " cash=" + param.cash;
            foreach (var pair in param.dic)
            {
                line += " " + pair.Key + "=" + pair.Value;
            }
            Events.Add(line);
            Debug.Log("TJGsa." + line);
        }
    }
}
