// Stand-in for the billing SDK (TJIap): no store is reachable here, so a purchase answers
// "不发奖励" (unpaid) and the purchase query finishes with none. The last purchase is kept so that
// test code may invoke its reward callback itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VELMENEX.DevKit
{
    public static class TJIap
    {
        public class Product
        {
            public float price;
            public string name;
            public string description;
        }

        /// <summary>Callbacks of one purchase or query, by event.</summary>
        public class Callbacks
        {
            private readonly Dictionary<EventType, Delegate> map = new Dictionary<EventType, Delegate>();

            public void Add(EventType type, Action callback)
            {
                map[type] = callback;
            }

            public void Add(EventType type, Action<List<Param>> callback)
            {
                map[type] = callback;
            }

            public void Invoke(EventType type)
            {
                Delegate d;
                if (map.TryGetValue(type, out d) && d is Action)
                {
                    ((Action)d)();
                }
            }

            public void Invoke(EventType type, List<Param> list)
            {
                Delegate d;
                if (map.TryGetValue(type, out d) && d is Action<List<Param>>)
                {
                    ((Action<List<Param>>)d)(list);
                }
            }
        }

        public class Param
        {
            public Product product = new Product();
            public Callbacks cbi = new Callbacks();
        }

        /// <summary>The last Param handed to Purchase.</summary>
        public static Param Last;

        public static void Purchase(Param param)
        {
            Last = param;
            Debug.Log("TJIap.Purchase " + param.product.name + ": unpaid");
            param.cbi.Invoke(EventType.不发奖励);
        }

        public static void QueryAll(Param param)
        {
            param.cbi.Invoke(EventType.结束, new List<Param>());
        }

        public static void Consume(Param param)
        {
        }
    }
}
