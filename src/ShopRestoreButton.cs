/// <summary>
/// Restores earlier in-app purchases through UnityIAPManager when released, after the base release
/// handling.
/// </summary>
public class ShopRestoreButton : UIButton
{
    #region Methods

    public override void OnTouchUp()
    {
        base.OnTouchUp();
        UnityIAPManager.RestorePurchases();
    }

    #endregion
}
