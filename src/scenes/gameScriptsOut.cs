// helpInGame and credit hold the game scene's mainScript and mapGenerator. While mainScript.cs and
// mapGenerator*.cs are left out of the build, they see these two, which the options scene never
// calls; Game.csproj drops this file once mainScript.cs is compiled.
public class mainScript : UnityEngine.MonoBehaviour { public bool onHelp; }
public partial class mapGenerator : UnityEngine.MonoBehaviour { public void showPopupPause() { } }
