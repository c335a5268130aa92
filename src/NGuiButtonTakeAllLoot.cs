/*
 * When clicked, asks the NGuiInvGridLootContainer on the assigned transform to take all loot, and
 * does nothing if either is missing.
 */
using UnityEngine;

public class NGuiButtonTakeAllLoot : MonoBehaviour
{
    public Transform InvGridLootContainer;

    protected void OnClick()
    {
        if (InvGridLootContainer != null)
        {
            if (InvGridLootContainer.GetComponent<NGuiInvGridLootContainer>() != null)
            {
                InvGridLootContainer.GetComponent<NGuiInvGridLootContainer>().TakeAll();
            }
        }
    }
}
