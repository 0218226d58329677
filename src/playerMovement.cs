/*
 * Moves a 2D rigidbody player. FixedUpdate refreshes the ground check and sets horizontal speed
 * from the Horizontal axis, while Update handles W jumps, limited to jumpExtra per ground contact.
 */
using UnityEngine;

public class playerMovement : MonoBehaviour
{
    private Rigidbody2D rigidBody;
    public Animator animator;
    public float walk;

    public float jumpHigh;
    public float jumpRadiusCheck;
    public Transform groundCheck;
    public LayerMask groundMask;
    public bool OnGround;

    public float jumpExtra;
    private float jumpExtraHowMuch;


    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        jumpExtraHowMuch = jumpExtra;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        OnGround = Physics2D.OverlapCircle(groundCheck.position, jumpRadiusCheck, groundMask);
        float walking = Input.GetAxis("Horizontal");
        // Only x is replaced, so gravity and jumps keep their vertical speed.
        rigidBody.velocity = new Vector2(walking * walk, rigidBody.velocity.y);

        animator.SetFloat("Speed", Mathf.Abs(walking));
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.W) && jumpExtraHowMuch > 0)
        {
            Jump();
            // This sets the whole velocity, so x stays at zero until the next FixedUpdate.
            rigidBody.velocity = Vector2.up * jumpHigh;
            jumpExtraHowMuch--;
        }
        else
        {
            animator.SetBool("Jump", false);
        }

        // OnGround changes only in FixedUpdate, so the count refills while the player is grounded;
        // with jumpExtra 2, two W presses still work after leaving the ground.
        if (OnGround == true)
        {
            jumpExtraHowMuch = jumpExtra;
        }

    }

    private void Jump()
    {
        animator.SetBool("Jump", true);

    }

}
