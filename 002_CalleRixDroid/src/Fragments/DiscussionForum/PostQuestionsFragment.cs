using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.DiscussionForum
{
    public class PostQuestionsFragment : BaseFragment
    {
        #region Objects
        DiscussionForumFragment _discussionForumFragment;
        EditText edtQuestion;
        RelativeLayout rltAudio;
        TextView txtAudio;
        FAQViewModel _faqViewModel;
        /// <summary>
        /// Path of the picked audio file. Null or empty means none is picked, which makes
        /// PostQuestion fall back to the typed text.
        /// </summary>
        string _audioPath;
        /// <summary>
        /// Request code checked in OnActivityResult so that only the audio chooser's result is
        /// handled here.
        /// </summary>
        const int RequestAudioId = 1;
        #endregion

        public PostQuestionsFragment(DiscussionForumFragment discussionForumFragment)
        {
            _discussionForumFragment = discussionForumFragment;
        }

        #region Lifecycle Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_post_questions, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                //the Post item of MainActivity's menu posts the question
                HasOptionsMenu = true;

                edtQuestion = view.FindViewById<EditText>(Resource.Id.edtQuestion);
                rltAudio = view.FindViewById<RelativeLayout>(Resource.Id.rltAudio);
                txtAudio = view.FindViewById<TextView>(Resource.Id.txtAudio);

                edtQuestion.Hint = LocalizationResources.DiscussionForum_PostQuestions;
                txtAudio.Hint = Resources.GetString(Resource.String.post_questions_select_audio);
                edtQuestion.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtAudio.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                _faqViewModel = new FAQViewModel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Attached on each resume and detached on each pause. The handler is therefore
                // registered once while the fragment is visible, and a repeated resume never adds
                // a second copy.
                rltAudio.Click += RltAudio_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                rltAudio.Click -= RltAudio_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Only the Post item is consumed here. PostQuestion is async void, so true is
                // returned as soon as the post starts, not when it finishes. Other items fall
                // through to the base class.
                if (item.ItemId == Resource.Id.action_addpost)
                {
                    PostQuestion();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // All three checks are needed: the request code picks out the audio chooser, a
                // cancelled pick returns a non-Ok result, and data or its Uri can be null.
                if (requestCode == RequestAudioId && resultCode == (int)Android.App.Result.Ok && data?.Data != null)
                {
                    _audioPath = Utils.GetPathToImage(Activity, data.Data);
                    // Only the file name is shown; for example, a path ending in /Music/note.m4a
                    // shows note.m4a.
                    txtAudio.Text = System.IO.Path.GetFileName(_audioPath);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Event Methods
        void RltAudio_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent();
                // Any audio MIME type is accepted. The chooser's result comes back to
                // OnActivityResult under RequestAudioId.
                intent.SetType("audio/*");
                intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(Intent.CreateChooser(intent, "Select Audio"), RequestAudioId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Methods
        /// <summary>Posts the picked audio file (uploaded first) or else the typed question</summary>
        async void PostQuestion()
        {
            try
            {
                bool isPosted = false;
                // A picked audio file takes precedence: while _audioPath is set, the typed text is
                // not posted at all.
                if (!string.IsNullOrEmpty(_audioPath))
                {
                    // The upload stores the file under the "FAQ" directory. If it returns null or
                    // an empty FileUrl, nothing is posted and isPosted stays false, so the picked
                    // file and the text are kept for another try.
                    UploadMediaModel media = await _faqViewModel.UploadProfileImage(new MediaRequestModel { DirToSave = "FAQ", FileEx = _audioPath });
                    if (media != null && !string.IsNullOrEmpty(media.FileUrl))
                    {
                        // The uploaded file's URL is posted as the comment, with true as
                        // PostComment's second argument.
                        isPosted = await _faqViewModel.PostComment(media.FileUrl, true);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(edtQuestion.Text))
                {
                    // Text that is empty or only whitespace posts nothing; otherwise it is trimmed
                    // before posting.
                    isPosted = await _faqViewModel.PostComment(edtQuestion.Text.Trim());
                }

                // Fields are reset only after a successful post. A failed post or a thrown
                // exception leaves them as they were.
                if (isPosted)
                {
                    Utils.HideKeyboard(edtQuestion);
                    edtQuestion.Text = string.Empty;
                    _audioPath = null;
                    txtAudio.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
