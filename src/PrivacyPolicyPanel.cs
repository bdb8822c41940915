/*
 * Privacy policy screen; its OK button pops it to return to the previous panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Defective.JSON;
using WingsAssets;
public class PrivacyPolicyPanel : BasePanel
{

    private void Start()
    {
        
    }

    public void OnOkButtonClicked()
    {
        GameNavigationController.Instance.PopMenu();
    }
}
