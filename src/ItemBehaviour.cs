using UnityEngine;

/// <summary>
/// Chance de explodir ao clicar com o mouse.
/// 
/// - Se não explodir, gera um valuable a partir do prefab atribuído.
/// </summary>
public class ItemBehaviour : MonoBehaviour
{
    /// <summary>
    /// Prefab do valuable que será gerado ao clicar.
    /// </summary>
    public GameObject valuablePrefab;

    /// <summary>
    /// Prefab do efeito de explosão
    /// </summary>
    public GameObject explosionEffectPrefab;

    /// <summary>
    /// Deslocamento do spawn em relação ao centro do objeto.
    /// </summary>
    public Vector3 spawnOffset = new (2f, 1f, 0);

    /// <summary>
    /// Chance de explodir ao clicar (promovida de 0 a 1 sendo 1 = 100%).
    /// </summary>
    [Range(0f, 1f)]
    public float explosionChance = 0.3f;

    /// <summary>
    /// Raio da explosão em metros.
    /// </summary>
    public float explosionRadius = 5f;

    /// <summary>
    /// Dano que a explosão causará no jogador.
    /// </summary>
    public int explosionDamage = 20;

    // Flag para uso único
    private bool _used = false;

    /// <summary>
    /// Distância máxima do raycast
    /// </summary>
    public float raycastDistance = 10f;

    /// <summary>
    /// Every instance polls the mouse each frame, and only the one whose own collider is the first
    /// raycast hit reacts. A hit on a child collider does not count, because the check compares
    /// GameObjects.
    /// </summary>
    private void Update()
    {
        // Verifica se o mouse foi clicado com o botão esquerdo.
        if (Input.GetMouseButtonDown(0))
        {
            // Cria um raio a partir da posição do mouse.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A ray that hits nothing, or hits something beyond raycastDistance, leaves the click
            // unused. _used stays false.
            RaycastHit hit;

            // Se o raycast atingir algo
            if (Physics.Raycast(ray, out hit, raycastDistance))
            {
                // Se o objeto clicado for o mesmo que contém este script
                if (hit.collider.gameObject == gameObject && !_used)
                {
                    // _used is set before the roll, so the object reacts to one click only,
                    // whichever branch runs.
                    _used = true;
                    // Gera um número aleatório para determinar a explosão
                    if (Random.Range(0f, 1f) <= explosionChance)
                        Explode();
                    else
                        GenerateNewValuable();
                }
            }
        }
    }

    /// <summary>
    /// Gera um novo valuable na cena.
    /// </summary>
    private void GenerateNewValuable()
    {
        // On a missing prefab the click is still consumed, because _used is already true, and
        // nothing spawns.
        if (valuablePrefab == null)
        {
            Debug.LogError("Prefab de valuable não foi atribuído!");
            return;
        }

        // Calcula a posição de spawn
        Vector3 spawnPosition = transform.position + spawnOffset;
        
        // Instancia o novo valuable na posição calculada
        Instantiate(valuablePrefab, spawnPosition, Quaternion.identity);
        // The spawn point is a fixed world-space offset and ignores the object's rotation. With
        // the default (2,1,0), an object at (5,0,5) spawns at (7,1,5).
        Debug.Log("Novo valuable gerado!");
    }

    /// <summary>
    /// Explosão que causa dano aos jogadores próximos
    /// </summary>
    private void Explode()
    {
        Debug.Log("Explodindo!");

        if (explosionEffectPrefab != null)
            Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);

        // Every collider in range is tested. A player with several colliders tagged Player is
        // damaged once per collider.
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
        
        // Destroy comes last so that transform.position is still valid for the effect and the
        // overlap test.
        Destroy(gameObject);
    }
            
    /// <summary>
    /// The editor gizmo shows the explosionRadius used by OverlapSphere.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }

}
