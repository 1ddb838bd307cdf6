// Stand-in of three packages the scripts only import (XNode, MonsterLove.StateMachine, Tacticsoft): one type each so the namespaces exist.
using UnityEngine;

namespace XNode { public abstract class Node : ScriptableObject { } }
namespace MonsterLove.StateMachine { public class StateMachineRunner : MonoBehaviour { } }
namespace Tacticsoft { public class TableView : MonoBehaviour { } }
