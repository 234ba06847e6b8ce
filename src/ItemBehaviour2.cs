using UnityEngine;

/// <summary>
/// Chance de explodir ao clicar com o mouse.
/// 
/// - Se não explodir, gera um valuable aleatório a partir dos prefabs atribuídos.
/// </summary>
public class ItemBehaviour2 : MonoBehaviour
{
    /// <summary>
    /// Lista de prefabs de valuables que podem ser spawnadas.
    /// </summary>
    [Header("Spawn de")]
    public GameObject[] valuablePrefabs;

    /// <summary>
    /// Deslocamento do spawn em relação ao centro do objeto.
    /// </summary>
    public Vector3 spawnOffset = new (2f, 1f, 0);

    /// <summary>
    /// Prefab do efeito de explosão
    /// </summary>
    [Header("Explosão")]
    public GameObject explosionEffectPrefab;

    /// <summary>
    /// Raio da explosão em metros.
    /// </summary>
    public float explosionRadius = 5f;

    /// <summary>
    /// Dano que a explosão causará no jogador.
    /// </summary>
    public int explosionDamage = 20;

    /// <summary>
    /// Chance de explodir ao clicar (promovida de 0 a 1 sendo 1 = 100%).
    /// </summary>
    [Range(0f, 1f)]
    public float explosionChance = 0.3f;

    [Header("Interação")]
    /// <summary>
    /// Distância máxima do raycast
    /// </summary>
    public float raycastDistance = 10f;

    // Flag para uso único
    private bool _used = false;
    
    /// <summary>
    /// This is the same click flow as ItemBehaviour, but the spawn draws from a list of prefabs.
    /// </summary>
    private void Update()
    {
        // Verifica se o mouse foi clicado com o botão esquerdo.
        if (Input.GetMouseButtonDown(0))
        {
            // Cria um raio a partir da posição do mouse.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A miss, or a hit on another collider, leaves _used false so a later click can still
            // work.
            RaycastHit hit;

            // Se o raycast atingir algo
            if (Physics.Raycast(ray, out hit, raycastDistance))
            {
                // Se o objeto clicado for o mesmo que contém este script
                if (hit.collider.gameObject == gameObject && !_used)
                {
                    // The flag is set before the roll, so one click either explodes the object or
                    // spawns once, never both. Later clicks do nothing.
                    _used = true;
                    // Gera um número aleatório para determinar a explosão
                    if (Random.Range(0f, 1f) <= explosionChance)
                        Explode();
                    else
                        GenerateRandomValuable();
                }
            }
        }
    }

    /// <summary>
    /// Gera um valuable aleatório a partir dos prefabs atribuídos.
    /// </summary>
    private void GenerateRandomValuable()
    {
        // A null or empty array only logs an error. The click has still been used up.
        if (valuablePrefabs == null || valuablePrefabs.Length == 0)
        {
            Debug.LogError("Nenhum prefab de valuable foi atribuído!");
            return;
        }

        // Sorteia um índice e instancia o prefab correspondente
        int randomIndex = Random.Range(0, valuablePrefabs.Length);
        // Random.Range with int arguments excludes the upper bound, so with 3 prefabs the index is
        // 0, 1 or 2. A null entry would fail on Instantiate.
        GameObject prefab = valuablePrefabs[randomIndex];
        // The offset is in world space and not rotated with the object.
        Vector3 spawnPosition = transform.position + spawnOffset;
        Instantiate(prefab, spawnPosition, Quaternion.identity);
        Debug.Log("Valuable gerado: " + prefab.name);
    }

    /// <summary>
    /// Explosão que causa dano aos jogadores próximos
    /// </summary>
    private void Explode()
    {
        Debug.Log("Explodindo!");

        if (explosionEffectPrefab != null)
            Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);

        // Each Player-tagged collider inside the sphere applies damage, so one avatar with several
        // such colliders is hit more than once.
        var colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (var col in colliders)
        {
            if (col.CompareTag("Player"))
            {
                PlayerAvatar player = col.GetComponentInParent<PlayerAvatar>();
                if (player != null && player.playerHealth != null)
                {
                    Debug.Log("Dano aplicado ao jogador: " + explosionDamage);
                    player.playerHealth.Hurt(explosionDamage, false, -1);
                }
            }
        }

        // The object is destroyed after damage, so a second explosion cannot come from this
        // instance.
        Destroy(gameObject);
    }

    /// <summary>
    /// The wire sphere matches the damage radius in the editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
