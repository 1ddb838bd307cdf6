// Imported by CallDialogue, CiceraDialogues and CiceraThoughts; nothing of it is used.
namespace Feedback
{
}
