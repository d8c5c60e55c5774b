using UnityEngine;

/*
 * --------------
 * 
 * Sets random layer to 100% opacity and the rest to 0%. Should be applied to end of animation state.
 * 
 * --------------
 */

public class TrickshotLayersScript : StateMachineBehaviour {
    private bool stateHashSet = false;
    private int _endStateHash; //state cannot be found directly (will throw error: "State could not be found" if tried since only used by the AnimationController, not by the actual AnimatorController) so has to be calculated using the BaseLayerName

    public string baseLayerName = "Base Layer"; //careful; base layer name is not of any importance, so only used since that's the default option
    public int extraLayers = 2; //not counting base layer
    public string endStateName = "trick_shot_end"; //both end states can probably just work with this one name

    /// <summary>
    /// When the base layer leaves the end state, all extra layers are cleared and one random layer
    /// is shown.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo info, int layerIndex) {

        if (!stateHashSet) {
            // The hash is built once from the full path, so baseLayerName must match the
            // controller's layer name.
            _endStateHash = Animator.StringToHash(baseLayerName + "." + endStateName);
            stateHashSet = true;
        }

        if (layerIndex == 0 && (info.fullPathHash == _endStateHash)) {
            //set weight for all other layers (excluding layer 0, since thats the base layer)
            for (int i = 1; i < 1 + extraLayers; i++) {
                animator.SetLayerWeight(i, 0f);
            }

            //set weight for random layer
            animator.SetLayerWeight(Random.Range(0, 1 + extraLayers), 1f);
        }
    }
}
