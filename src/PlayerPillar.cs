/*
 * Pillar placement bound directly to the E key, with its own three-second cooldown shown on a fill
 * image. The pillar is cast on release. A press of up to 0.2 seconds raises a pillar under the
 * player, and a longer hold raises one where the screen centre points, within 10 units. Both reuse
 * the activePillar slot, replacing the previous pillar. A raycast miss leaves the cooldown unset,
 * so the player can try again at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPillar : MonoBehaviour
{
    [SerializeField]
    private GameObject pillar;
    [SerializeField]
    private Image pillarUI;
    LayerMask layerMask;
    private float pillarCooldown;
    private float distantPillarTime;
    private GameObject activePillar;

    // Start is called before the first frame update
    void Start()
    {
        layerMask = LayerMask.GetMask("Ground", "Wall");
    }
    void Update()
    {
        // The fill runs from 1 right after a cast down to 0 when the ability is ready.
        pillarUI.fillAmount = pillarCooldown / 3;
        if (pillarCooldown > 0)
        {
            pillarCooldown -= Time.deltaTime;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            // The press resets the hold timer and each later held frame adds its time, so on
            // release the timer holds roughly how long E was down.
            distantPillarTime = 0;
        }
        else if (Input.GetKey(KeyCode.E))
        {
            distantPillarTime += Time.deltaTime;
        }
        if (Input.GetKeyUp(KeyCode.E) && pillarCooldown <= 0)
        {
            if (distantPillarTime > 0.2f)
            {
                if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out RaycastHit hit, 10, layerMask))
                {
                    Vector3 spawnPos = hit.point;
                    if (activePillar) // Si il y a un pilier déjà instancié le detruit
                    {
                        Destroy(activePillar);
                    }
                    activePillar = Instantiate(pillar, spawnPos, transform.rotation);
                    activePillar.transform.up = hit.normal;
                    activePillar.transform.Translate(Vector3.down);
                    pillarCooldown = 3;
                }
            }
            else // Si vous apputez rapidement
            {
                // This ray reaches 10 units down, so unlike the Earth spell it also finds ground
                // while the player is in the air.
                if (Physics.Raycast(transform.position + new Vector3(0, 1, 0), Vector3.down, out RaycastHit hit, 10, layerMask)) //Joue un pilier aux pieds du joueur
                {
                    Vector3 spawnPos = hit.point;
                    spawnPos.y -= 1;
                    if (activePillar) // Si il y a un pilier déjà instancié le detruit
                    {
                        Destroy(activePillar);
                    }
                    activePillar = Instantiate(pillar, spawnPos, transform.rotation);
                    pillarCooldown = 3f;
                }
            }
        }
    }

}
