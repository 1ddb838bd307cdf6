/*
 * Inspector data pairing a tool type, hoe or knife, with a consumption amount.
 */
using UnityEngine;

public class HoeOrKnifeConsumptionDescriptor : MonoBehaviour
{
    public EquipmentConsumptionType equipmentConsumptionType = EquipmentConsumptionType.HOE;
    public int consumption = 5;

    public enum EquipmentConsumptionType {
        HOE, KNIFE
    }
}
