/*
 * Wraps Host like a player: a Play starts one scene, sends text commands such as "tap", "wait 0.5"
 * or "press Class.Method", and reads the screen lines and the log Host writes.
 */
using System.IO;
using System.Linq;
using Example;

// 遊ぶ人のように: シーンを始めて、コマンドを送り、画面を読む
public class Play {
	readonly StringWriter output = new StringWriter();

	public Play(string scene) {
		Host.Start(scene, output);
	}

	public Play Do(params string[] commands) {
		foreach (string command in commands) {
			Host.Command(command, output);
		}
		return this;
	}

	public Play Taps(int count, float wait = 0.3f) {
		for (int i = 0; i < count; i++) {
			// The invariant culture keeps a comma decimal separator out of the wait command.
			Do("tap", "wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		return this;
	}

	// その戦闘の段階になるまで待つ (最大 seconds 秒)
	public Play Until(GlobalParam.STEP step, float seconds = 120f) {
		// Polls in 0.5 s steps; if the step never comes it just returns, and the caller's asserts
		// fail.
		for (float t = 0; t < seconds && GlobalParam.nowStep != step; t += 0.5f) {
			Do("wait 0.5");
		}
		return this;
	}

	public string Screen() {
		return string.Join("\n", Host.Screen());
	}

	// host の出力 (scene NAME など)
	public string Log() {
		return output.ToString();
	}

	// シーンにある T (隠れた窓の中も)
	public static T Find<T>() where T : UnityEngine.Component {
		// First throws if no object in the scene has a T.
		return UnityEngine.EngineLoop.Objects.Where(UnityEngine.EngineLoop.InScene).Select(g => g.GetComponent<T>()).First(c => c != null);
	}

	public bool Shows(string text) {
		return Host.Screen().Any(line => line.Contains(text));
	}
}
