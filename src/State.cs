namespace ParameterTool
{
    /// <summary>
    /// One STATE entry of STATUS.XML: the state values (ZUSTAND) and their texts (TEXTE), index for
    /// index.
    /// </summary>
    public class State
    {
        public string key;
        public string[] zustand;
        public string[] texte;

        public State(string key, string[] zustand, string[] texte)
        {
            this.key = key;
            this.zustand = zustand;
            this.texte = texte;
        }
    }
}
