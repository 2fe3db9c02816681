// Stand-in for TextMesh Pro, not the package: only the text that src/ sets and the host reads.
namespace TMPro;

public class TMP_Text
{
    public string text = "";
}

public class TextMeshPro : TMP_Text
{
}
