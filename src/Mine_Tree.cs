using UnityEngine;

/// <summary>
/// Clicking a tree removes it; needs a Collider2D for OnMouseDown to fire.
/// </summary>
public class Mine_Tree : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown()
    {
        Destroy(gameObject);
    }
}
