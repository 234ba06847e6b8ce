using UnityEngine;
using Photon.Pun;

/// <summary>
/// This component reacts when the object is destroyed. Setting beingExtracted before destruction
/// suppresses the blast.
/// </summary>
public class ExplodeOnDestroy : MonoBehaviourPun
{
    public GameObject explosionEffectPrefab;
    /// <summary>
    /// This radius is for physics force. damageRadius should be no larger than it, because damage
    /// is only checked for colliders inside this sphere.
    /// </summary>
    public float explosionRadius = 5f;      // Raio da explosão
    public float explosionForce = 500f;    // Força aplicada no Rigidbody dos objetos próximos
    public int explosionDamage = 30;       // Dano causado ao jogador
    public float damageRadius = 3f;        // Dano causado dentro dessa área
    public bool beingExtracted = false;

    /// <summary>
    /// OnDestroy also runs on scene unload, so the blast is skipped then, as it is when
    /// beingExtracted is set.
    /// </summary>
    private void OnDestroy()
    {
        if (beingExtracted || !gameObject.scene.isLoaded) return;

        // Instancia o efeito de explosão (opcional)
        if (explosionEffectPrefab != null)
        {
            GameObject explosion = Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);
            // The effect cleans itself up after 5 seconds because its owner is already gone.
            Destroy(explosion, 5f);
        }

        // Detecta objetos ao redor da explosão
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (Collider col in colliders)
        {
            // Distance is measured to the collider's transform pivot, not its nearest surface.
            float distancia = Vector3.Distance(transform.position, col.transform.position);

            // Aplica força na física dos objetos próximos
            Rigidbody rb = col.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // A Rigidbody with several colliders in range receives force once per collider.
                rb.AddExplosionForce(explosionForce, transform.position, explosionRadius);
            }

            // Aplica dano no player apenas se estiver dentro do "line of sight"
            if (distancia <= damageRadius && col.CompareTag("Player"))
            {
                // The ray goes toward the collider's pivot. If it first hits the object's own
                // collider or another one, the player is spared.
                Vector3 direcao = (col.transform.position - transform.position).normalized;
                Ray ray = new Ray(transform.position, direcao);

                // Faz um raycast para garantir que a parede não impede o dano
                if (Physics.Raycast(ray, out RaycastHit hitInfo, damageRadius))
                {
                    // Confirma que o raycast acertou o alvo antes de aplicar o dano
                    if (hitInfo.collider.gameObject == col.gameObject)
                    {
                        // Verifica se deve tratar o dano (apenas o proprietário local aplica o dano em modo multiplayer)
                        PhotonView photonView = col.GetComponent<PhotonView>();
                        // In single player damage always applies. In multiplayer it needs a
                        // PhotonView on the same collider object, owned locally.
                        if (!SemiFunc.IsMultiplayer() || (photonView != null && photonView.IsMine))
                        {
                            // The damage goes to the local avatar, not to the one found by the
                            // overlap.
                            PlayerAvatar.instance.playerHealth.Hurt(explosionDamage, false, -1);
                        }
                    }
                }
            }

        }
    }
}
