/*
 * Drives a rocket's animation and smoke effects. Charge smoke plays from the start. Pressing Space
 * switches to fly smoke and an explosion burst and sets the Animator's Shoot parameter to 1.
 * Touching an object named Plane shows Explosionobject and plays Explosion2.
 */
using UnityEngine;

public class RocketAnimator : MonoBehaviour
{
    Animator animator;
    private float f;
    [SerializeField]
    ParticleSystem RocketCharge, RocketFly,Explosion1;
    public ParticleSystem Explosion2;
    public GameObject Explosionobject;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        f = 0.0f;
        // Found by child name, replacing any values set in the Inspector; a missing child throws
        // here.
        RocketCharge = transform.Find("P_ChargeSmoke").GetComponentInChildren<ParticleSystem>();
        RocketFly = transform.Find("P_FlySmoke").GetComponentInChildren<ParticleSystem>();
        Explosion1 = transform.Find("P_EXSmoke").GetComponentInChildren<ParticleSystem>();
        RocketCharge.Play();
        RocketFly.Stop();
        Explosion1.Stop();
        Explosion2.Stop();

    }
    private void OnTriggerEnter(Collider planeobject)
    {
        if (planeobject.gameObject.name == "Plane")
        {
            Explosionobject.SetActive(true);
            Explosion2.Play();
            Debug.Log(planeobject.gameObject.name);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            f = 1;
            RocketCharge.Stop();
            Explosion1.Play();
            RocketFly.Play();
        }
        // Sent every frame; f stays 1 after the first Space press.
        animator.SetFloat("Shoot", f);

    }
}
