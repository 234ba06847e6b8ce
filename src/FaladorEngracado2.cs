using Photon.Pun;
using UnityEngine;
/// <summary>
/// This is the same grab-and-speak machine as FaladorEngracado, with a different set of lines.
/// </summary>
public class FaladorEngracado2 : MonoBehaviourPun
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
        "I may be small, but I’m full of energy!",
        "Being happy is my superpower!",
        "Time for some splashy fun!",
        "Everything's more fun with friends!",
        "Let’s go on an adventure!"
    };

    /// <summary>
    /// A null objetoFalante would throw in ChecarPegadaInicial, which reads .grabbed.
    /// </summary>
    private void Start()
    {
        // Se a referência não foi configurada no Inspector, tenta obter automaticamente o componente PhysGrabObject no mesmo GameObject
        if (objetoFalante == null)
            objetoFalante = GetComponent<PhysGrabObject>();
    }

    /// <summary>
    /// The object is silent outside multiplayer.
    /// </summary>
    private void Update()
    {
        // Verifica se o jogo está em multiplayer (Photon). Caso contrário, não executa nada
        if (!SemiFunc.IsMultiplayer())
            return;

        // Each client evaluates its own PhysGrabber, so only the local grabber's client sends the
        // line.
        AtualizarEstadoDeFala();
    }

    // Método que decide o que fazer dependendo do estado atual (silencioso ou tagarelando)
    private void AtualizarEstadoDeFala()
    {
        // One line is sent on entering Tagarelando. That state only listens for release.
        switch (estadoAtual)
        {
            case EstadoDeFala.Silencioso:
                // The silent state checks for a new grab.
                ChecarPegadaInicial();
                break;
            case EstadoDeFala.Tagarelando:
                // The talking state checks for release.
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
            // The countdown advances only while the object is grabbed by anyone.
            tempoDeReativacao -= Time.deltaTime;
            // While the cooldown is positive and the object is held, the grab check is skipped.
            return;
        }

        // Checa se o PhysGrabber está segurando este item específico
        if (PhysGrabber.instance != null
            && PhysGrabber.instance.grabbed
            && PhysGrabber.instance.grabbedPhysGrabObject == objetoFalante)
        {
            // The state is switched first, so the line is sent once per grab.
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
            // The state falls back when the possessed chat has finished, even if the object is
            // still held.
            estadoAtual = EstadoDeFala.Silencioso;
            // Impede que a fala seja reativada instantaneamente após soltar
            tempoDeReativacao = Random.Range(1f, 3f);
            // Re-speaking then needs 1 to 3 seconds of held time.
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
