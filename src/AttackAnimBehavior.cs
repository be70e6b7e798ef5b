/*
 * Clears the animator's isAttacking flag whenever the attached attack state is exited.
 */
using UnityEngine;

public class AttackAnimBehavior : StateMachineBehaviour {
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.SetBool("isAttacking", false);
    }
}
