/*
 * Applies the animator's root motion to a duel character along x only, allowing or blocking each
 * step depending on ring borders and the opponent. The public CheckTriggerEnter, CheckTriggerExit
 * and CheckTriggerStay methods take a Collider and set isWalled and the _opponent reference.
 * OnAnimatorMove reads those each frame to decide canMove. Two movers read each other's isWalled
 * state through _opponent, so one character's wall contact changes what the other may do.
 * Root-motion rotation is applied on every call.
 */
using UnityEngine;

namespace Vellatix.Duels
{
public class BattleAnimationMover : MonoBehaviour
{
    [SerializeField]
    BattleCharacterController _characterController;
    [SerializeField]
    Animator _animator;
    [SerializeField]
    bool _mirrored;

    public bool log;
    public Animator animator => _animator;
    public bool isWalled { get; private set; }
    public bool isForward;
    public bool canMove;
    int _triggers;

    private bool canForward => _opponent == null;
    bool _canBackward = true;

    [SerializeField]
    BattleAnimationMover _opponent;

    int _characterLayer;

    public bool isOpponentWalled => _opponent != null && _opponent.isWalled;
    public bool isStuck => !canMove && !isForward;
    public bool isOpponentStuck => _opponent != null && _opponent.isStuck;
    public bool stuckInOppositeWall { get; private set; }
    public bool isAway { get; private set; }


    void Start()
    {
        // Both player layers are combined into one mask, which the trigger methods use to tell
        // character colliders from other colliders.
        _characterLayer = LayerMask.GetMask( "Player1", "Player2" );
        if ( _characterController == null )
        {
            _characterController = GetComponentInParent<BattleCharacterController>();
        }
    }
    public void OnAnimatorMove()
    {
        // Forward means the root-motion x step has the same sign as the facing x. For example,
        // facing x = -1 and delta x = -0.2 gives 0.2 > 0, so the step is forward.
        isForward = _animator.deltaPosition.x / transform.forward.x > 0;
        canMove   = false;
        if ( isForward )
        {
            // A forward step is allowed unless the opponent is pinned against a border, so a
            // walled opponent is not pushed further.
            if ( _opponent == null || _opponent.isWalled == false )
            {
                canMove = true;
            }
        }
        else
        {
            if ( isWalled == false )
            {
                canMove = true;
            }
            else if ( _opponent != null && _opponent.isWalled == true )
            {
                canMove = true;
            }
            else
            {
                // Walled and stepping back: the step is still allowed once the local position
                // along the facing exceeds 5 units, or when the opponent is closer than 1.8 units.
                Vector3 pos = transform.localPosition;
                if ( pos.x / transform.forward.x > 5 && !isForward )
                {
                    canMove = true;
                }
                else if ( _opponent != null )
                {
                    Vector3 d = (_opponent.transform.position - transform.position );
                    if ( d.magnitude < 1.8f )
                    {
                        canMove = true;
                    }
                }
            }
        }
        
        // stuckInOppositeWall is set when the opponent is walled and a 2-unit ray cast forward
        // from 0.3 above the pivot hits a RingBorder. A miss does not reset it; it only clears
        // once the opponent stops being walled.
        if ( _opponent != null && _opponent.isWalled )
        {
            if ( Physics.Raycast( new Ray( transform.position + new Vector3(0,0.3f,0), transform.forward ), out RaycastHit hit, 2 ) )
            {
                if ( hit.collider.GetComponentInParent<RingBorder>() )
                {
                    stuckInOppositeWall = true;
                }
            }
        }
        else
        {
            stuckInOppositeWall = false;
        }
        // stuckInOppositeWall lets the step through even when canMove is false.
        if ( canMove || stuckInOppositeWall )
        {
            
            // Only x is taken from root motion; the y and z parts of root motion are discarded.
            transform.position += new Vector3( _animator.deltaPosition.x, 0, 0 );
        }
        transform.forward = _animator.deltaRotation * transform.forward;
    }

    public void CheckTriggerEnter(Collider other)
    {
        if ( other.GetComponent<RingBorder>() != null )
        { 
            isWalled = true;
        }
        if ( other.gameObject.InLayer(_characterLayer) )
        {
            _opponent = other.GetComponentInParent<BattleAnimationMover>();

        }
          
    }

    public void CheckTriggerExit(Collider other)
    {
        if ( other.GetComponent<RingBorder>() != null )
        {
            isWalled = false;
        }
        // Any exit, border or not, clears the opponent; CheckTriggerStay picks it up again on the
        // next stay event from a character collider.
        _opponent = null;
    }

    public void CheckTriggerStay(Collider other)
    {
        // While idle, alive and not walled, the character is carried by the opponent's root-motion
        // x, so a pushing opponent shoves it along.
        if ( _opponent != null && _characterController.isPerformingAction == false && isWalled == false  && _characterController.health > 0 )
        {
            var d = _opponent.animator.deltaPosition;
            d.y = 0;
            transform.position += new Vector3( _opponent.animator.deltaPosition.x, 0, 0 );
        }



        if ( _opponent == null && other.gameObject.InLayer( _characterLayer )  )
        {
            _opponent = other.GetComponentInParent<BattleAnimationMover>();
        }

        if ( other.GetComponent<RingBorder>() != null )
        {
            isWalled = true;
        }
    }
}
}
