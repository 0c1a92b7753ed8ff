using UnityEngine;

/// <summary>
/// Called for a collider in range. It makes an on-screen object glow and collects it on Use.
/// </summary>
public static class PlayerPickupableObjectController
{
    public static void PickupableObjectInRange(PlayerScript _playerScript, Collider collider)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(collider.gameObject.transform.position);
        // Only points in front of the camera count. Objects behind keep whatever glow they had.
        if (screenPos.z > 0)
        {
            PickUpAbleObject puao = collider.GetComponent<PickUpAbleObject>();
            if (StaticFunctions.IsInView(screenPos, 0.66f))
            {
                if (puao != null)
                {
                    puao.GlowInRange(true);
                }
                // GetButtonDown holds for the whole frame, so every collider checked in that frame
                // sees the same press. Only an object with a pickup component is collected.
                if (Input.GetButtonDown("Use") && puao != null)
                {
                    // The object is only hidden and its sound played if the inventory accepts it.
                    if (_playerScript.AddPUAOtoInventory(puao.PUAO_ID))
                    {
                        puao.SetToActive(false);
                        puao.PlaySound();
                    }
                }
            }
            else
            {
                if (puao != null)
                {
                    puao.GlowInRange(false);
                }
            }
        }
    }
    public static void LogInRange(PlayerScript _playerScript, Collider collider)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(collider.gameObject.transform.position);
        if (screenPos.z > 0)
        {
            PickUpAbleObject puao = collider.GetComponent<PickUpAbleObject>();
            if (StaticFunctions.IsInView(screenPos, 0.66f))
            {
                if (puao != null)
                {
                    puao.GlowInRange(true);
                }
                if (Input.GetButtonDown("Use") && puao != null)
                {
                    // A log with a pickup component is always added and hidden, with no accept
                    // check, and the collider needs a LogObject.
                    _playerScript.playerInventory.AddLog(collider.GetComponent<LogObject>().logID);
                    puao.SetToActive(false);
                }
            }
            else
            {
                if (puao != null)
                {
                    puao.GlowInRange(false);
                }
            }
        }
    }
}
