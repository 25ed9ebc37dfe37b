/*
 * Passes movement state from other scripts to the Animator on the same GameObject through named
 * parameters, one setter per parameter, with the dash setter also firing a trigger. The setters
 * rely on Start having run first.
 */
using UnityEngine;

public class PlayerAnim : MonoBehaviour
{
    

    public Animator animator;
    
    private void Start()
    {
        // Replaces any Animator assigned in the Inspector with the one on this GameObject.
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        
    }

    public void setIdle(bool idle)
    {
        animator.SetBool("isIdle", idle);   
    }
    
    public void setWalk(bool walk)
    {
        animator.SetBool("isWalking", walk);
    }

    public void setSprint(bool sprint)
    {
        animator.SetBool("isSprinting", sprint);
    }
    
    public void setJump(bool jump)
    {
        animator.SetBool("isJumping", jump);
    }
    
    public void setAttack(bool attack)
    {
        animator.SetBool("isAttacking", attack);
    }

    public void setFall(bool ground)
    {
        // The argument goes straight to isFalling, so true means falling.
        animator.SetBool("isFalling", ground);
    }

    public void setClimb(bool climb)
    {
        animator.SetBool("isClimbing", climb);
    }
    public void setDoneClimb(bool climb)
    {
        animator.SetBool("isDoneClimbing", climb);
    }

    public void setClimbSpeed(float speed)
    {
        animator.SetFloat("ClimbingSpeed", speed);
    }

    public void setDash(PlayerComportement3.DashDirection _direction)
    {
        // Stores the enum's underlying integer as a float parameter.
        animator.SetFloat("DashDirection", (int)_direction);
        // NONE updates the direction without firing the Dash trigger.
        if (_direction != PlayerComportement3.DashDirection.NONE)
        {
            animator.SetTrigger("Dash");
        }
    }
}
