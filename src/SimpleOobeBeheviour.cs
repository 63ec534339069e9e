/*
 * An Animator state behaviour. On entering its state, it asks the animator's object to show the
 * configured page and step, then clears any trigger still set.
 */
using UnityEngine;

public class SimpleOobeBeheviour : StateMachineBehaviour {
    [SerializeField] private int page;
    [SerializeField] private int step;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.transform.GetComponent<IShowPage>().ShowPage(page, step);
        ResetAllTriggers(animator);
    }

    private void ResetAllTriggers(Animator animator) {
        AnimatorControllerParameter[] parameters = animator.parameters;
        foreach (AnimatorControllerParameter param in parameters) {
            if (param.type == AnimatorControllerParameterType.Trigger) {
                string parameterName = param.name;
                bool currentValue = animator.GetBool(parameterName);
                // GetBool on a trigger reports whether it is set. Resetting leftover triggers
                // stops them firing another transition out of the new state.
                if (currentValue) {
                    animator.ResetTrigger(parameterName);
                }
            }
        }
    }
}
