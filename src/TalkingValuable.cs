using UnityEngine;

/// <summary>
/// This class has no Update, so speaking only happens when StartSpeaking is called from outside.
/// The hold fields are not read here.
/// </summary>
public class TalkingValuable : MonoBehaviour
{
    private bool isItemHeld = false;      // Indica se o item está em mãos
    private float holdTime = 0f;          // Acumula o tempo em que o item esteve nas mãos
    public float holdThreshold = 2f;      // Tempo mínimo (em segundos) para ativar o chat
    private bool isSpeaking = false;

    // Função para gerar uma frase aleatória
    private string GenerateAffectionateSentence()
    {
        // Lista de frases
        string[] phrases = new string[]
        {
            "STAAN",
            "STAAAN",
            "STAAAAAN",
            "STAAAAAAAN",
            "STAAAAAAAAAAAN"
        };

        // Gera um índice aleatório dentro do tamanho da lista
        int randomIndex = Random.Range(0, phrases.Length);

        // Retorna a frase correspondente ao índice sorteado
        return phrases[randomIndex];
    }

    /// <summary>
    /// The line is sent as one scheduled possess-chat block in pink. The start, message and end
    /// calls are kept together in that order.
    /// </summary>
    public void StartSpeaking()
    {
        // Fala no chat
        isSpeaking = true;
        var sentence = GenerateAffectionateSentence();
        Color messageColor = new Color(1f, 0.3f, 0.6f, 1f);
        // The start, message and end calls must stay in this order to form one scheduled
        // possess-chat block.
        ChatManager.instance.PossessChatScheduleStart(10);
        ChatManager.instance.PossessChat(ChatManager.PossessChatID.Loader, sentence, 1f, messageColor);
        ChatManager.instance.PossessChatScheduleEnd();
    }
}
