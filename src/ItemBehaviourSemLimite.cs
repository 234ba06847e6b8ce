using UnityEngine;

/// <summary>
/// Chance de explodir ao clicar com o mouse.
/// 
/// - Se não explodir, gera um valuable aleatório a partir dos prefabs atribuídos.
/// </summary>
public class ItemBehaviourSemLimite : MonoBehaviour
{
    /// <summary>
    /// Lista de prefabs de valuables que podem ser spawnadas.
    /// </summary>
    [Header("Spawn de Valuables")]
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
    /// Som a ser tocado quando ocorrer a explosão.
    /// </summary>
    [Header("Som da Explosão")]
    public AudioClip explosionSound;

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

    /// <summary>
    /// "AudioSource" utilizado para tocar sons 3D.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// audioSource may stay null. Explode then falls back to PlayClipAtPoint.
    /// </summary>
    private void Start()
    {
        // Tenta obter um AudioSource neste GameObject.
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Without a _used flag, every click on this object rolls again. It can spawn any number of
    /// valuables or explode repeatedly.
    /// </summary>
    private void Update()
    {
        // Verifica se o mouse foi clicado com o botão esquerdo.
        if (Input.GetMouseButtonDown(0))
        {
            // Cria um raio a partir da posição do mouse.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only the object hit first by the ray within raycastDistance reacts.
            RaycastHit hit;

            // Se o raycast atingir algo
            if (Physics.Raycast(ray, out hit, raycastDistance))
            {
                // Se o objeto clicado for o mesmo que contém este script
                if (hit.collider.gameObject == gameObject)
                {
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
        // An empty or unset list just logs. The next click tries again.
        if (valuablePrefabs == null || valuablePrefabs.Length == 0)
        {
            Debug.LogError("Nenhum prefab de valuable foi atribuído!");
            return;
        }

        // Sorteia um índice e instancia o prefab correspondente
        int randomIndex = Random.Range(0, valuablePrefabs.Length);
        // The int Range excludes the upper bound, so the index is always valid for a non-empty
        // array.
        GameObject prefab = valuablePrefabs[randomIndex];
        // The offset is world-space, so repeated spawns all land on the same point.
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

        // A clip is needed to play anything. The local source is preferred, and a one-off
        // positional source is used otherwise.
        if (explosionSound != null)
        {
            if (audioSource != null)
                audioSource.PlayOneShot(explosionSound);
            else
                AudioSource.PlayClipAtPoint(explosionSound, transform.position);
        }

        // Unlike the other variants, the object is never destroyed here, so it survives its own
        // explosion.
        var colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        
        foreach (var col in colliders)
        {
            // Only colliders tagged Player are damaged, once per matching collider.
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
    }

    /// <summary>
    /// The gizmo shows explosionRadius in the editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
