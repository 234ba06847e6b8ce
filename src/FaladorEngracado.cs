using Photon.Pun;
using UnityEngine;
/// <summary>
/// This is a grab-driven chat line. It speaks once when the local player grabs the object, then
/// waits for release.
/// </summary>
public class FaladorEngracado : MonoBehaviourPun
{
    // Enum para representar os estados possíveis deste objeto: Silencioso (mudo) ou Tagarelando (falando sem parar).
    private enum EstadoDeFala { Silencioso, Tagarelando }

    // Referência ao PhysGrabObject que define se o objeto está ou não sendo segurado pelo jogador
    public PhysGrabObject objetoFalante;

    // Pequeno cooldown inicial para evitar que ele comece a falar no instante em que surge no jogo
    private float tempoDeReativacao = 0.5f;
    
    // Estado atual do comportamento, inicialmente definido como silencioso
    private EstadoDeFala estadoAtual = EstadoDeFala.Silencioso;

    // Lista fixa de frases divertidas que serão usadas para gerar a fala do objeto
    private readonly string[] frasesEngracadas = new string[]
    {
        "STAAAAAN",
        "I just wanted a normal day, man.",
        "Everything I know is a lie!",
        "Kyle, what the hell is going on?",
        "Sometimes I feel like I’m the only sane one here."
    };

    /// <summary>
    /// objetoFalante must end up non-null. ChecarPegadaInicial reads .grabbed without a null check.
    /// </summary>
    private void Start()
    {
        // Se a referência não foi configurada no Inspector, tenta obter automaticamente o componente PhysGrabObject no mesmo GameObject
        if (objetoFalante == null)
            objetoFalante = GetComponent<PhysGrabObject>();
    }

    /// <summary>
    /// Nothing runs in single player, so the object never speaks offline.
    /// </summary>
    private void Update()
    {
        // Verifica se o jogo está em multiplayer (Photon). Caso contrário, não executa nada
        if (!SemiFunc.IsMultiplayer())
            return;

        // This runs every frame on every client, but only the local PhysGrabber is compared, so
        // each client speaks for its own grab.
        AtualizarEstadoDeFala();
    }

    // Método que decide o que fazer dependendo do estado atual (silencioso ou tagarelando)
    private void AtualizarEstadoDeFala()
    {
        // Silencioso waits for a grab. Tagarelando only waits for release, so exactly one line is
        // sent per grab.
        switch (estadoAtual)
        {
            case EstadoDeFala.Silencioso:
                // Speaking is attempted only while silent.
                ChecarPegadaInicial();
                break;
            case EstadoDeFala.Tagarelando:
                // Release is checked only after speaking.
                VerificarSeSoltou();
                break;
        }
    }

    // Checa se o jogador acabou de pegar o objeto.
    // Além disso, garante que não haja um "cooldown" ativo antes de iniciar a fala.
    private void ChecarPegadaInicial()
    {
        // Se ainda estamos no delay inicial, apenas reduz e retorna
        if (tempoDeReativacao > 0f && objetoFalante.grabbed)
        {
            // The cooldown only counts down while someone holds the object. Resting on the floor
            // never uses it up.
            tempoDeReativacao -= Time.deltaTime;
            return;
        }

        // Checa se o PhysGrabber está segurando este item específico
        if (PhysGrabber.instance != null
            && PhysGrabber.instance.grabbed
            && PhysGrabber.instance.grabbedPhysGrabObject == objetoFalante)
        {
            // The state is set before speaking so the line is not repeated on the next frame.
            estadoAtual = EstadoDeFala.Tagarelando;
            // Exibe a primeira frase imediatamente
            ExibirFraseNoChat();
        }
    }

    // Monitora constantemente se o jogador ainda está segurando o objeto ou se já o soltou.
    private void VerificarSeSoltou()
    {
        // Se o estado do chat não for PossessChat ou se o objeto não for mais
        // o que está em mãos, significa que foi solto.
        if (!ChatManager.instance.StateIsPossessed() ||
            PhysGrabber.instance.grabbedPhysGrabObject != objetoFalante)
        {
            // Ending the possessed chat also counts as a release, so a short line can return to
            // silence while the object is still held.
            estadoAtual = EstadoDeFala.Silencioso;
            // Impede que a fala seja reativada instantaneamente após soltar
            tempoDeReativacao = Random.Range(1f, 3f);
            // The next grab waits 1 to 3 seconds of holding before speaking again.
            return;
        }
    }


    // Exibe uma frase no chat.
    private void ExibirFraseNoChat()
    {
        // Seleciona aleatoriamente uma frase da lista
        string fraseEscolhida = frasesEngracadas[Random.Range(0, frasesEngracadas.Length)];
        
        // Cor azul-ciano para a mensagem
        Color corAzulCiano = new Color(0.05f, 0.68f, 0.68f, 1f);

        // Inicia um agendamento do chat
        ChatManager.instance.PossessChatScheduleStart(10);
        // ID 0, mensagem = fraseEscolhida, duração ~3 segundos, usando a cor definida
        ChatManager.instance.PossessChat(ChatManager.PossessChatID.Assistant, fraseEscolhida, 3f, corAzulCiano);
        // Finaliza o agendamento
        ChatManager.instance.PossessChatScheduleEnd();
    }
}
