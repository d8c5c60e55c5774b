/*
 * Animator state behaviour that re-enables ship swiping. When the configured base-layer state
 * exits on layer 0, it sets MenuManager.isShipRockingInMain, the flag that ShipSwap checks.
 */
using UnityEngine;

public class ShipSwapHelper : StateMachineBehaviour {
    #region Variables

    public string baseLayerName = "Base Layer";
    public string endStateName = "Move From Pressed To Main";

    private bool _stateHashSet;
    private int _endStateHash;

    #endregion





    #region Methods

    override public void OnStateExit(Animator animator, AnimatorStateInfo info, int layerIndex)
    {
        // The hash is built on the first exit of any state, so later edits to the names have no
        // effect.
        if (!_stateHashSet)
        {
            _endStateHash = Animator.StringToHash(baseLayerName + "." + endStateName);
            _stateHashSet = true;
        }
        if (layerIndex == 0 && info.fullPathHash == _endStateHash)
        {
            MenuManager.isShipRockingInMain = true;
        }
    }

    #endregion
}
