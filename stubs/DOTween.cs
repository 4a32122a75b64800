// Stand-in for DOTween (DG.Tweening): the scripts import it and use nothing of it. An empty namespace
// is not seen from another assembly, so it holds one unused internal class.
namespace DG.Tweening {
	class Unused {
	}
}
