/*
 * Unity ScriptableObject asset that holds one public list of QuestItem entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestData : ScriptableObject
{
    public List<QuestItem> propertyItems;
}
