using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// this class shows one possible way to create an inventory system in Dragon Drag and Drop interface
/// 
/// This is a simple example with two types of slots: generic for every item type, and specific (some types are only
/// allowed in a specific spot)
/// 
/// Most likely your project will have more specific behaviour and needs, like picking up items nedds to check indexes of what
/// is currently in inventory so nothing gets lost, and tha kind of stuff, that's why this class only shows a proposal 
/// </summary>
public class InventorySystem_Player : MonoBehaviour {

    // props
    private CharacterController characterController;
    public float speed = 6.0F;
    public float jumpSpeed = 8.0F;
    public float gravity = 20.0F;
    Vector3 moveDirection = Vector3.zero;
    public GameObject ddUnitPrefab;

    public Transform inventoryT;
    public List<DDVessel> inventorySpots;
    public DDVessel bagVessel;

    private float horizontalMov;
    private float verticalMov;
    
    // Use this for initialization
    void Start () {
        characterController = GetComponent<CharacterController>();
        // Set on the prefab so every unit instantiated from it later carries this player.
        ddUnitPrefab.GetComponent<UIitemController>().player = this;
        // Only children that have a DDVessel become inventory spots. Other children are skipped.
        foreach (Transform t in inventoryT)
        {
            DDVessel tempDDVessel = t.GetComponent<DDVessel>();
            // add inventory spot in list
            if (tempDDVessel)
            {
                inventorySpots.Add(tempDDVessel);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Input is read only while grounded, so in the air the direction from takeoff is kept and
        // only gravity changes y.
        if (characterController.isGrounded) {
            horizontalMov = Input.GetAxis ("Horizontal");
            verticalMov = Input.GetAxis("Vertical");
            moveDirection = new Vector3(horizontalMov, 0, verticalMov);
            moveDirection *= speed;
            if (Input.GetButton("Jump"))
                moveDirection.y = jumpSpeed;
 
        }
        
        // Uses the last grounded input, so facing holds during a jump.
        if (horizontalMov != 0 || verticalMov != 0)
        {
            Vector3 a = new Vector3(moveDirection.x, 0, moveDirection.z);
            transform.rotation = Quaternion.LookRotation(a);
        }
        
        // y keeps falling every frame and is overwritten on each grounded frame.
        moveDirection.y -= gravity * Time.deltaTime;
        characterController.Move(moveDirection * Time.deltaTime);
    }
    
    private void OnTriggerEnter(Collider other) {
        // Only objects named "Item" are picked up, and only while the bag has room. Otherwise the
        // item stays in the scene.
        if (other.name == "Item" && bagVessel.ChildUnitCount < bagVessel.maxNumberOfUnits)
        {
            // create DDcanvas children
            GameObject tempDDUnit = Instantiate(ddUnitPrefab);
            tempDDUnit.transform.SetParent(bagVessel.transform);
            tempDDUnit.transform.localScale = Vector3.one;
            
            // get references to DDUnits
            DDUnit tempUnit = tempDDUnit.GetComponent<DDUnit>();
            
            // give them some variables
            tempUnit.transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = other.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite; // item sprite
            tempUnit.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().color = other.GetComponent<Renderer>().material.color; // background color
            // The child's name becomes the unit's tag, so it must be a tag defined in the project
            // or Unity throws on assignment.
            tempUnit.tag = other.transform.GetChild(0).name; // tag (important variable to match allowed drop tags)
            
            // destroy the collider in the scene
            Destroy(other.gameObject);
        }
        
    }
    
}
