/*
 * Reads a pending poll from the local database through DBManager and records the client's chosen
 * answers. GetInterview runs three stages of queries: first the poll, then its questions that have
 * no stored answer, then each question's answer options. It returns null if the question list or
 * any answer list comes back null. SetAnswer gives each stored answer a negative id below every
 * existing one.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Evlelor.Core
{
    public class Question
    {
        public Question ()
        {
        }

        public int Id {
            get;
            set;
        }
            
        public string Text {
            get;
            set;
        }

        /// <summary>
        /// Stays null until GetInterview fills it, paired as answer id to answer text.
        /// </summary>
        public List<KeyValuePair<int, string>> Answers {
            get;
            set;
        }
    }

    public class Interview
    {
        public Interview ()
        {
        }

        public int Id {
            get;
            set;
        }
            
        public string Name {
            get;
            set;
        }

        /// <summary>
        /// Stays null until GetInterview loads the unanswered questions.
        /// </summary>
        public List<Question> Questions {
            get;
            set;
        }
    }

    public class InterviewController
    {
        public InterviewController ()
        {

        }

        public static Interview GetInterview ()
        {
            // Picks the first poll whose question count, minus the number of client answer rows
            // that point at its questions, is greater than zero.
            string q = @"SELECT * 
								FROM poll as p
								WHERE (( 
									(SELECT count(*) 
								     FROM poll_question
									 WHERE idPoll = p.idPoll) - 
									(SELECT count(*)
									 FROM poll_client_answer
									 WHERE idPollQuestion IN 
								     	(SELECT idPollQuestion
								         FROM poll_question 
								         WHERE idPoll = p.idPoll))) > 0 ) 
								 LIMIT 1;";

            Interview interview = DBManager.GetOject (q, InterviewController.ReadInterviewObject);
            if (interview != null) {
                // A question counts as unanswered when no row in poll_client_answer refers to it,
                // whichever client wrote that row.
                q = @"SELECT * 
						  FROM poll_question
						  WHERE idPoll = " + interview.Id + @" AND 
								idPollQuestion NOT IN (
										SELECT idPollQuestion
										FROM poll_client_answer)";

                List<Question> questions = DBManager.GetOjectList (q, InterviewController.ReadQuestionObject);
                if (questions != null) {
                    interview.Questions = questions;

                    foreach (Question question in interview.Questions) {
                        q = @"SELECT *
								  FROM poll_answer 
								  WHERE idPollQuestion = " + question.Id;

                        List<KeyValuePair<int, string>> answers =
                            DBManager.GetOjectList (q, reader => {
                                int idAnswer = int.Parse (reader ["idPollAnswer"].ToString ());
                                string text = reader ["text"].ToString ();
                                return new KeyValuePair<int, string> (idAnswer, text);
                            });

                        // A single null answer list throws away the whole interview, even if other
                        // questions already have their answers.
                        if (answers != null)
                            question.Answers = answers;
                        else
                            return null;
                    }
                } else
                    return null;
            }

            return interview;
        }

        public static void SetAnswer (int idQuestion, int idAnswer)
        {
            // New local ids count down from the smallest existing id. A minimum of -3 gives -4,
            // and an empty table gives -1.
            string q = @"SELECT min(idPollClientAnswer) FROM poll_client_answer";
            string idMin = DBManager.GetScalar (q);
            if (idMin == null || idMin == string.Empty)
                idMin = "-1";
            else {
                int value = 0;
                // A positive minimum (server ids only) counts as 0, so the local id is still -1.
                int.TryParse (idMin, out value);
                value = System.Math.Min (value, 0) - 1;
                idMin = value.ToString ();
            }

            q = @"INSERT INTO poll_client_answer (idPollClientAnswer, 
													  idPollQuestion, 
													  idPollAnswer, 
													  idClient) 
										 VALUES (@idPollClientAnswer,
												 @idPollQuestion,
												 @idPollAnswer,
												 @idClient)";

            // The new id is bound as its string form, while the other values are bound as ints.
            Dictionary<string, object> @params = new Dictionary<string, object> ();
            @params.Add ("@idPollClientAnswer", idMin);
            @params.Add ("@idPollQuestion", idQuestion);
            @params.Add ("@idPollAnswer", idAnswer);
            @params.Add ("@idClient", ClientService.ClientId);
            DBManager.Execute (q, @params, false);
        }

        /// <summary>
        /// Maps the idPoll and name columns. int.Parse throws if the id column is not numeric.
        /// </summary>
        private static Interview ReadInterviewObject (DbDataReader reader)
        {
            return new Interview {
                Id = int.Parse (reader ["idPoll"].ToString ()),
                Name = reader ["name"].ToString ()
            };
        }

        /// <summary>
        /// Maps the idPollQuestion and text columns. The Answers list is filled later by
        /// GetInterview.
        /// </summary>
        private static Question ReadQuestionObject (DbDataReader reader)
        {
            return new Question {
                Id = int.Parse (reader ["idPollQuestion"].ToString ()),
                Text = reader ["text"].ToString ()
            };
        }
    }
}
