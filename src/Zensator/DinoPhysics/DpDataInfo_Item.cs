/*
 * Serializable item definitions and per-item runtime state. DpNetData_Item stores only its type
 * and looks up its definition through DpRoot each time DataInfo is read.
 */
using System;
using UnityEngine;
using Zensator;
using eItemType = Zensator.DinoPhysics.DpGameItem.eItemType;

namespace Zensator.DinoPhysics
{
    [Serializable]
    public class DpDataInfo_Item
    {
        public eItemType ItemType;
        public string ItemName;
        public GameObject MapItemPrefab;
        public Texture Icon;
    }

    [Serializable]
    public class DpNetData_Item : DpNetData
    {
        public eItemType ItemType;
        public DpDataInfo_Item DataInfo { get { return DpRoot.Instance.GetItemInfo(ItemType); } }

        public bool Using = false;
        public float Count = 1.0f;
    }
}
