/*
 * Holds the game's Spanish text as one static array of strings that other code reads by position.
 * Nothing here looks strings up by key or checks bounds, so an entry's meaning comes only from its
 * index. The entries run in blocks: the opening story, skill names, stage and reward fragments,
 * one ending story per hero, hero names, artifact names and effect texts, monster names, then
 * menu, sharing, shop, tutorial, backup, coupon, hint, Colosseum, Raid and package texts. Because
 * every entry after a given slot moves when one is added, removed or reordered, edits should only
 * replace text in place.
 */
using UnityEngine;

/// <summary>
/// Has no constructor, methods or instance members. All of its data sits in the one static array
/// below, so readers use the class name and never create an instance.
/// </summary>
public class Language_7_Spanish{

	/// <summary>
	/// The array is built once by its initializer. Each comma-separated literal becomes exactly one
	/// element, and the blank lines between blocks add nothing. Repeated texts such as "Escudo",
	/// "Luchador", "Cancelar" and "Más Tarde" are separate elements, because each one fills its own
	/// position, so merging them would shift every later index. Entries that begin or end with
	/// spaces or "\n", such as " con \n" or "\n\n Nivel : ", are fragments meant to be joined with
	/// other values. Entries with {0} or {1} are composite format strings for string.Format. The
	/// field is public, static and not readonly, so every reader in the process shares the same
	/// elements, and an assignment to an element changes it for all of them.
	/// </summary>
	public static string[] strings = {
		"Hace mucho tiempo, hubouna archimaga con un poder místico en un reino tranquilo. Ella protegió el reino con sus 12 apóstoles.",
		"Un dia, el rey se murió de repente y el pueblo se sumió en una profunda tristeza. Unos días después, ella y sus 12 apostoles han desaparecido. El pueblo se quedó sin protectores. En ese momento apareció un cohorte de los monstruos sanguinarios dirigido por el malo Demonlord y atacaron al pueblo indefenso. Comenzó una guerra interminable contra los monstruos.",
		"Según la leyenda, sólo un héroe con los artefactos de la archimaga y de los apóstoles puede terminar esta guerra.",
		"Las personas esperaron al héroe con la esperanza de que la leyenda fuese verdad durante mucho tiempo…",
		
		
		"Curar",
		"Aura de sanación",
		"Golpe Poderoso",
		"Relámpago",
		"Sangrar",
		"Veneno",
		"Reflejar",
		"Aturdir",
		"Bloquear",
		"Escudo",
		
		"protección",
		"Grilletes",
		"Aura Sagrada",
		"Escudo",
		"Juicio",
		"Transfusión",
		"Maldición",
		"Venganza",
		"Puñalada por la Espalda",
		"Canto",
		"Truco",
		"Cocina",
		
		
		
		" habilidad: ",
		"\n nivel : ",
		"última etapa",
		"\n\n Despejar escenario ",
		" con \n",
		"\n para desbloquear a este héroe.",
		"Cause más daño : ",
		"Soporte más daño : ",
		"Cause un golpe crítico más a menudo : ",
		"Recupera más la salud después de cada batalla : ",
		" Recompensa",
		"Propia Recompensa",
		"VICTORIA",
		"HAS MUERTO",
		" obtenida recompensa.",
		
		
		"¡Arggg! El agudo grito del Demonio resonó. Y apareció el Novato. \n\n Ya no hay más novato. Solo se ha quedado un verdadero guerrero al final de una larga lucha.",
		"¡Arggg! El agudo grito del Demonio resonó. Y apareció un luchador. \n\n Con muchas ganas tremendas de luchar, él se quedóen el campo de la batalla y continuó luchando. Nadie había escuchado nada sobre él desde entonces.",
		"El final de la guerra se aproximaba. El Demonio había caído al suelo, y los monstruos se dispersaron. Y apareció un Guerrero.\n\n Él condujo la guerra desde la primera línea del campo de batalla, y se convirtió en el general más importante del reino. Incluso después, ha luchado en muchas batallas con sus seguidores.",
		"El hacha del héroe perforó el corazón del Demonio. ¿Es este el final por fin? El Bárbaro murmurócon una respiración brusca. \n\n Él vino a esta tierra lejana para luchar contra los monstruos. Pero ya ha terminado. No estaba satisfecho. Después, él se marchó de nuevo, con el cazador para encontrar otra lucha.",
		"El final de la guerra se aproximaba. El Demonio había caído al suelo, y los monstruos se dispersaron. Y apareció un monje.\n\n Las personas le alabaron de mantener el reino a salvo sin armas. Desde entonces, él se quedóen el reino y se esforzaba en enseñar sus disciplinas.",
		"El puño del héroe perforó el corazón del Demonio. ¿Es este el final por fin? El Artista Marshall murmuró con una respiración brusca . \n\n Él participó en la guerra para probar su fuerza. Después de la lucha, se ocultó para continuar su entrenamiento.",
		"¡Arggg! El agudo grito del Demonio resonó. Y apareció el Hechicero \n\n Después de una serie de peleas, se acercó mucho a la epifanía de la Archimaga. Él permaneció en el campo de batalla después de la lucha, aún continúa luchando.",
		"El final de la guerra se aproximaba. El Demonio había caído al suelo, y los monstruos se dispersaron. Y había un Cura.\n\n Él mantuvo el reino a salvo con su poder sagrado. Muchas personas le alababan, y permaneció en el reino para ayudarles.",
		"¡Arggg! El agudo grito del Demonio resonó. Y apareció el Brujo \n\n Él ganó la lucha usando el poder de la oscuridad, pero las personas le tenían miedo debido a esto. Un día, desapareció y no volvió.",
		"El final de la guerra se aproximaba. El Demonio había caído al suelo, y los monstruos se dispersaron. Y apareció una Alquimista.\n\n Ella encontró los secretos del mundo durante la larga guerra. Ella dio grandes pasos en la reconstrucción del reino y del mundo, con su gran conocimiento y sabiduría.",
		"El hechizo de la heroína perforó el corazón del Demonio. ¿Es este el final por fin? La Maga murmuró con una brusca respiración. \n\n Ella condujo la guerra con su poder épico. Pero un día, se dio cuenta del verdadero significado de la leyenda sobre el Archimago, y de repente desapareció con sus disciplinas.",
		"¡Arggg! El agudo grito del Demonio resonó. Y apareció la Arquera \n\n Ella se hizo incluso más fuerte con la larga lucha. Ella permaneció en el campo de batalla buscando una lucha, una tras otra.",
		"¡Arggg! El agudo grito del Demonio resonó. Y apareció la Cazadora \n\n Las experiencias intensas de la guerra le afectaron. Poco después, emprendió un largo viaje con el Bárbaro para encontrar otra víctima.",
		"El final de la guerra se aproximaba. El Demonio había caído al suelo, y los monstruos se dispersaron. Y apareció la Guardabosques. \n\n Ella condujo la guerra en primera línea del campo de batalla, y se convirtió en uno de los generales más importantes del reino. Ella continuó cazando los monstruos restantes con sus fieles seguidores.",
		"¡Arggg! El agudo grito del Demonio resonó. Y apareció la Francotiradora \n\n Ella conquisto las batallas más importantes con su única habilidad. Pero un día ella desapareció. Los rumores dicen que ella se convirtió en una asesina.",
		"La cuchilla de la heroína perforó el corazón del Demonio. ¿Es este el final por fin? La Asesina murmuró con una brusca respiración. \n\n Ella fue considerada como la más fuerte entre los héroes durante la guerra. Pero tan rápido como apareció ella, tan rápido desapareció un día. Nadie conocía ni su nombre ni su cara.",
		"El martillo del Paladín rompió al Señor Demonio en partes. El Señor Demonio había caído al suelo. Los otros en el campo de batalla le elogiaron bastante llamándole héroe.\n\nEl Paladín ha llevado a cabo con éxito su misión de matar al Señor Demonio, pero siente que la presencia de un mal mayor le está esperando en algún lugar del campo de batalla. Sin ninguna duda, continúa su misión de encontrar el mal y acabar con él.",
		"La espada del Caballero perforó el corazón del demonio, silenciándolo para siempre. El Señor Demonio cayó al suelo mientras gritaba en agonía. Los otros en el campo de batalla lo elogiaron bastante llamándole héroe.\n\nEl Señor Demonio había muerto, pero el Caballero podía sentir que su batalla aún no había acabado. Buscando la batalla final, desapareció.",
		"La lanza de Valkyrie perforó el corazón del demonio, silenciándolo para siempre. El Señor Demonio había caído al suelo. Los otros en el campo de batalla la elogiaron llamándola heroína.\n\nNo quedaba ningún enemigo en el campo de batalla, pero Valkyrie permaneció en el campo de batalla y se reunió con otros héroes para la batalla que estaba por venir. \"esto es solo el comienzo.\"",
		"El hechizo oscuro del Nigromante desgarro el cuerpo del Señor Demonio de dentro a fuera. El Señor Demonio había caído. Los otros le tenían miedo al poder de la oscuridad, pero aun así lo llamarón héroe.\n\nEl nigromante se quedó solo en el vacío campo de batalla. Los otros nunca supieron que él estaba esperando a la batalla final contra un mal mayor.",
		"La maldición del Curandero silenció finalmente el corazón del demonio. El Señor Demonio había caído al suelo. Los otros elogiaron al extraño desde la distancia, pero lo consideraron un héroe. \n\nDespués de derrotar al malvado Señor Demonio, el Curandero continúo su viaje, el viaje a la batalla final contra un mal mayor.",
		"El Hacha Gigante del Warchief cortó por la mitad al Señor Demonio. Ya que él consiguió la victoria, los otros lo siguieron.\n\nEl Warchief se reunió con los héroes que habían sobrevivido y les dijo, \"No seáis tan ingenuos. ¡Prepararos para la batalla real!\"",
		"La daga de la Ladrona rajó el cuello del Señor Demonio hasta la garganta. El Señor Demonio había caído. Los otros la elogiaron bastante llamándola heroína.\n\nDespués de derrotar al Señor Demonio, la ladrona gasto sus días en la taberna. Ella estuvo bebiendo y diciéndole a los otros que, \"La lucha real no había comenzado aún.\"",
		"La bella voz de Bardo puso final a la guerra contra el Señor Demonio. El Señor Demonio había caído. Todo el mundo en el campo de batalla se alegró y cantaron la canción de la victoria.\n\nDespués de que el Señor Demonio se fuese, algunas personas habían visto a Bardo cantando a veces sobre que una oscuridad mayor vendría y la luz del amanecer desaparecería de nuevo.",
		"Los trucos misteriosos del Joker derribaron finalmente al Señor Demonio. El Señor Demonio había caído, y el Joker había desaparecido.\n\nLos personas del Reino intentaron encontrar al nuevo héroe para recompensarlo, pero nunca lo encontraron. Había un rumor que decía que él volvería cuando comenzase la batalla final.",
		"El Señor Demonio se arrodilló ante la maestría del Chef. \"¿Qué le gustaría de postre?\" El Señor Demonio se quedó callado.\n\nDespués de que el Señor Demonio fuese derrotado, el Chef continúo trabajando en sus obras maestras en su cocina como si nada hubiese pasado.",
		"El fontanero salióde la tubería y saltósobre la cabeza del señor Demonio 3 veces. El señor Demonio comenzóa girar y muriósufriendo. El héroe recién nacido gritóde alegría,\"¡Mamma Mia!\"\n\n Después de la guerra, el Fontanero se marchó. Se dice queél se fue a salvar a otra princesa de otro reino en el otro lado del mundo. Otros creían que volvería cuando comenzase la guerra contra el mal superior.",
		"\"¡Zapzap!\" El disparo del BitMan atravesóel corazón del señor Demonio. El señor Demonio cayóantes queél yél hizo su postura de victoria.\n\n Después de la guerra, el Bitman fue se fue de viaje para destruir los otros 7 Demonios del mundo.Él sabía que sus ganas de destruir nunca descansarían hasta que se enfrentase al mal superior que todavía no había aparecido.",
		"\"¡Clack!\" El Artesano puso suúltimo bloque sobre el señor Demonio y este fue destruido en pedazos. El señor Demonio finalmente había muerto. El Artesano saltóde alegría una y otra vez.\n\n Después de la guerra, el Artesano ayudóa las personas a reconstruir el reino. Otros creyeron queél volvería al campo de batalla cuando comenzase la batalla final.",
		
		
		
		"Bloqueado",
		"Novato",
		"Luchador",
		"Soldado",
		"Bárbaro",
		"Monje",
		"Luchador",
		"Hechicero",
		"Cura",
		"Brujo",
		"Alquimista",
		"Mago",
		"Arquero",
		"Cazador",
		"Guardabosques",
		"Francotirador",
		"Asesino",
		"Paladín",
		"Caballero",
		"Valkyrie",
		"Nigromante",
		"Curandera",
		"Warchief",
		"Ladrona",
		"Bardo",
		"Joker",
		"Chef",
		"Fontanero",
		"BitMan",
		"Artesano",
		

		
		"Espada del apóstol",
		"Manopla del apóstol",
		"Armadura del apóstol",
		"Timón del apóstol",
		"Botas del apóstol",
		
		"Espada de la Archimaga",
		"Manopla de la Archimaga",
		"Armadura de la Archimaga",
		"Timón de la Archimaga",
		"Botas de la Archimaga",
		
		"Corazón del Gigante",
		"Amuleto de Recuperación",
		"Amuleto de Regen",
		"Hacha de destrucción",
		"Bolsa de la Codicia",
		"Cofre de la Codicia",
		"Diente Canino de Quimera",
		"Cuerno de Quimera",
		"Garra de Quimera",
		"Diente canino de Dragón",
		"Cuerno de Dragón",
		"Garra de Dragón",
		"Anillo de Santo",
		"Anillo de Cuchilla",
		"Anillo del Tiempo",
		"Reloj Místico",
		
		
		"Cause más daño a los monstruos normales.",
		"Puede dar golpes fatales más a menudo a los monstruos normales",
		"Reciba menos daño de los ataque de los monstruos normales.",
		"Puede tener más oportunidades de contraatacar a los monstruos normales.",
		"Puede tener más oportunidades de evitar los ataques de los monstruos normales.",
		
		"Puede dar más daño a los monstruos jefes.",
		"Puede dar golpes fatales más a menudo a los monstruos jefes",
		"Puede recibir menos daño de los ataque de los monstruos jefes.",
		"Puede tener más oportunidades de contraatacar a los monstruos jefes.",
		"Puede tener más oportunidades de evitar los ataques de los monstruos jefes.",
		
		"Aumentar Punto de Salud.",
		"Recuperar más la salud después de cada batalla.",
		"Recuperar constantemente la salud.",
		
		"Ignorar la reducción del daño del monstruo.",
		
		"Puede conseguir más recompensas de los monstruos normales.",
		"Puede conseguir más recompensas de los monstruos jefes.",
		
		
		"Recupera la salud si ataca a los monstruos normales.",
		"Refleja un partido de los daño de los ataques de los monstruos normales.",
		"Dar daños adicionales durante un tiempo a los monstruos normales.",
		
		"Recupera la salud si ataca a los monstruos jefes.",
		"Refleja un partido de los daño de los ataques de los monstruos jefes.",
		"Dar daños adicionales durante un tiempo a los monstruos jefes.",
		
		"Recupera la salud si usa las habilidades.",
		"Dar daños adicionales si usa las habilidades",
		"Alargue la duración del efecto de la habilidad.",
		"Reduce el tiempo de recuperación de la habilidad.",
		
		
		


		
		
		"Flor de Bestia",
		"Tortuga Mutante",
		"Ent",
		"Espectador",
		"Golem",
		"Gigante",
		"Hombre Lobo",
		"Dríade",
		"Hombre Escorpión",
		"Hombre Lagarto",
		"Yeti",
		"Minotauros",
		"Tressym",
		"Wyvern",
		"Owlbear",
		"Grifo",
		"Quimera",
		"Dragón",
		"Zombi",
		"Esqueleto",
		"Sabueso del Infierno",
		"Caballero de la Muerte",
		"Ira",
		"Demonio",
		"Medusa",
		"Ettin",
		"Caballero Oscuro",
		"Orco Warchief",
		"Araña Reina",
		"La Caída",
		"Bosque Wyrm",
		"Kraken",
		"Jack o' Lantern",
		"Piedra Wyrm",
		"Mar Wyrm",
		"Tierra Elemental",
		"Rey Exánime",
		"Cielo Elemental",
		"Muerte del Dragón",
		"Fuego Elemental",
		
		
		"Saltar",
		
		
		
		"Héroe de Tiempo",
		"- Toque para empezar -",
		"Seleccionar Héroe",
		"Artefactos",
		
		
		
		"Seleccionar",
		"Volver",
		
		"Lista de Artefactos",
		
		
		
		"\n\n Nivel : ",
		
		
		"Acabe con los jefes con la ayuda de los héroes para conseguir nuevos artefactos.",
		
		
		"Actualizar",
		"Daño",
		"Salud",
		"Golpe crítico",
		"Fuerza de recuperación",
		
		
		
		"¡Batalla!",
		"Etapa",
		"Actualización",
		"Pausar",
		"Continuar",
		"Etapa",
		" ¡Despejado!",
		" ¡Entra un Nuevo Héroe!",
		"¡Expansión de Ranura de Artefactos!",
		
		
		
		"Seleccione Un Artefacto",
		" ¡Uups! No Tiene Suficientes Ranuras…",
		"Seleccione un artefacto para tirar",
		"Conseguido un Nuevo Artefacto",
		"Artefacto Actualizado",
		
		"!Ranura Maxima de Artefactos ¡",
		" Derrote 1 Jefe Más para Desbloquear la Siguiente Ranura.",
		" Derrote Más Jefes para Desbloquear la Siguiente Ranura.",
		
		" V I C T O R I A",
		" ¡E X C E S O!",
		"¡POSIBILIDAD DE CONTRARRESTAR!",
		"¡¡¡ R A B I A!!!",
		
		
		
		
		
		
		" recompensa",
		"recompensa conseguida : ",
		
		" - Tutorial -",
		"Pulse la parte derecha para atacar.",
		"Pulse hacía arriba/abajo/izquierda para evitar.",
		"Pase la mano rapidamente por la pantalla para contraatacar.",
		"Pulse sobre el icono de abajo para usar la habilidad.",
		" ¡¡Tenga cuidado!!\n El jefe puede hacer un ataque combinado.",
		
		


		
		
		"¡Comparta Su Victoria!",
		
		"Felicidades. Ha derrotado al monstruo jefe. ¿Por qué no se lo cuenta a sus amigos?\n\n(recompensa :",
		" recompensa)",
		
		"Compartir en\n Facebook",
		"Compartir en\n Twitter",
		"No",
		
		
		
		"¡Comparta Su Victoria en Facebook!",
		
		"Publicar",
		"Ahora No",
		
		
		"- Resultado de la Publicación -",
		"Error en Inicio de Sesión.",
		"Cancelado.",
		"Publicado Correctamente.",
		"Error",
		
		"Petición Procesada.",
		" - Por favor, espere.. -",
		"Saltar",
		"¡Acabo de vencer al jefe! ¡Alucinante control RPG! [Héroe de Tiempo] http://www.game-studio.example",
		
		
		
		
		"Comparta Sus Compras en Facebook.",
		" Gemas en [Héroe de Tiempo] - ¡El alucinante control RPG!",
		" Gemas en [Héroe a Tiempo] - ¡El alucinante control RPG!",
		
		
		
		"¿Es Divertido?",
		"Gracias por disfrutar el juego. ¿Es divertido?\n\n(recompensa : ",
		" recompensa)",
		
		"¡Divertido!",
		"Aburrido…",
		
		"Por favor, Valóranos",
		"Su Calificación será muy invaluable para nosotros.",
		
		"Ayuda",
		"Más Tarde",
		
		"Puede Ser Más Fuerte",
		"No abandone! Podría ganar si era más fuerte. ¿Por qué no compras algo de Dia para ser más fuerte?",
		
		"Ir a la Tienda",
		"No",
		 
		"Presentar A Amigos",
		"¿Lo está pasando bien? Entonces, ¿Le hablaría sobre nuestro juego a dos amigos suyos en 3 días?\n\n(recompensa :",
		"recompensa)",
		"OK",
		"No",
		
		
		"¡Comprado Correctamente!",
		"¡Comparta con sus amigos, y consiga un 10% de bonus gemas!",
		
		"Compartir en\n Facebook",
		"Más Tarde",

		"Falta Recompensas",
		"Pagar ♦ ",
		" con el uso de - ",
		" recompensa.",
		
		"Falta Un Corazón",
		"Consiga ♥1 con el uso de - ",
		
		
		"Necesita Más Ranuras",
		"para conseguir una ranura adicional.",

		"Desbloquear Héroe",
		" para desbloquear al nuevo héroe.",
		
		"Pagar",
		"Más Tarde",
		
		
		
		
		"Faltan gemas.",


		"Tienda del Misterio",
		
		"Montón de Gemas",
		"Bolsa de Gemas",
		"Saco de Gemas",
		"Caja de Gemas",
		"Cofre de Gemas",
		"Caja Fuerte de Gemas",
		"Montón de Recompensas",
		"Bolsa de Recompensas",
		"Cofre de Recompensas",
		"Montón de Corazones",
		"Bolsa de Corazones",
		"Cofre de Corazones",
		
		"Cerrar",
		"Comprando Gemas, se eliminarán los anuncios",
		"bonus",
		"Ilimitado",
		
		
		
		
		"\n\n Este héroe se puede desbloquear \n solo con ♦.",
		"Desbloquear",
		
		
		"Recompensa Gratis",
		"Vea un video corto, y consiga una recompensa gratis. Hay hasta la última pantalla.\n(¡Hay una gran sorpresa!)",
		
		"Vea un video corto, y consiga un corazón gratis.\n (Solo si no tiene ningún corazón)",
		
		"Vea un video corto, y consiga un buff aleatorio.\n (Solo si no tiene ningún buff)",
		
		
		"Recompensa",
		"Corazón",
		"Buff",
		"Más Tarde",

		"Recompensa Recibida.",
		"Gema Recibida.",
		"Corazón Recibido.",
		"Corazones Recibidos.",
		"Buff Daño Recibido.",
		"Buff Salud Recibido.",

		
		"¡Sorpresa! ",
		
		"Tienda del Misterio",
		"Conseguir Recompensa Gratis",
		"Seleccionar",
		"Descartar",
		"Continuar",
		
		"Tutoriales",
		"Como Atacar",
		"Como Evitar",
		"Como Contraatacar",
		"Como Usar Habilidades",
		"Ataque Combinado",
		
		
		"Cerrar",

		"Abandonar la Batalla",
		
		" [ ! ] Héroe a Tiempo no guarda ningún dato en el servidor.\n Si elimina el juego, todos los datos guardados serán reiniciados",
		
		" #La recompensa solo pude ser usado por el héroe actual.",
		" # El efecto de los artefactos se aplica a todos los héroes.",
		
		"Corazones completos, héroe. ¡Prepárese la batalla!",
		"¡Timepo para la batalla!",
		"¡Regrese! ¡La batalla está llegando",
		"¡Regrese, héroe!",
		
		"- Copia de seguridad -",
		"Guardar",
		"Cargar",
		"Cancelar",
		"[ ! ] No apague la app o desconecte la red.",

		"Esperar",
		
		"Cancelar",
		"Cargar los datos",
		"Cargar",
		"Cancelar",
		"[ ! ] Los datos actuales serán eliminados.",
		
		
		"Datos Guardados",
		"Error",
		"Datos Cargados",
		"Error",
		
		
		"- Introducir el Serial del Cupón -",
		"Confirmar",
		"Cancelar",
		"- Esperando los Resultados -",
		"Cancelar",
		"Conseguido {1} gemas",
		"Conseguido {1} Corazones",
		"Anuncio Eliminado",
		"¿¿¿Héroe{1} Desbloqueado.",
		
		"No Pudo Conseguir la Recompensa.",
		
		
		
		"Rápido",
		"Lento",
		
		
		
		
		
		"Gemas requeridas para desbloquear la próxima ranura : ",
		" - Calificación :  ",
		

		
		
		
		"Bonus Diario",
		
		
		
		"Pulse el botón de la espada para atacar a los monstruos.",
		"El Ataque irracional no le otorga la oportunidad de esquivar.",
		"El ataque combo del monstruo jefe tiene un cierto ritmo.",
		"Intente memorizar el patrón del ataque combo.",
		"Tenga cuidado con los enemigos que retroceden en círculos para atacar.",
		
		"Evite los ataques diagonales moviéndose a la dirección opuesta.",
		"Evite los ataques verticales moviéndose hacia atrás.",
		
		"Use su habilidad para recuperar la salud.",
		"Sáquele partido a sus habilidades tan a menudo como sea posible.",
		
		
		"El tiempo tiene que ser correcto para esquivar.",
		"La dirección tiene que ser correcta para esquivar.",
		
		"Vea un anuncio corto, y consiga elementos gratis como créditos, corazones y aficionados.",
		
		"Atacar a los enemigos cuando ellos aparecen, causa daño extra.",
		"Evitar en el momento perfecto le dará más oportunidades de contraatacar.",
		
		"Pase la mano rápidamente por la pantalla cuando contraataque.",
		"Un contraataque competente le otorga golpes al enemigo.",
		
		
		"Algunos héroes se pueden desbloquear al terminar ciertas etapas.",
		"Todos los héroes tienen diferentes atributos y habilidades.",
		"Algunos héroes tienen 2 habilidades.",
		
		"Consigue nuevos artefactos derrotando a los monstruos jefes.",
		"El número de artefactos en posesión no puede exceder al número de ranuras.",
		
		"Puede comprar ranuras de artefactos con Gemas.",
		"Puede desbloquear ciertos héroes con Gemas.",
		"Puede comprar más corazones con Gemas.",
		"Puede comprar más créditos con Gemas.",


		
		"Modo Clásico",
		"Coliseo",
		"Asalto",
		

		"Necesita al menos 3 héroes.",
		"Necesita 3 héroes para terminar el escenario 40,",
		
		"\n\n Este héroe solo se puede desbloquear con Cartas de Convocar. Juegue en el Coliseo para conseguir las cartas.\n\n {0} Cartas de Convocar : {1}ea",
		"\n\n Este héroe solo se puede desbloquear con Cartas de Convocar. Juegue en el Coliseo para conseguir las cartas.\n\n {0} Cartas de Convocar : {1}ea",
		"Pergamino de Daño Máximo",
		"Tiene {0} pergamino(s). ¿Le gustaría usar 1 pergamino para aumentar el nivel de daño máximo a 5?",
		"No tiene ningún pergamino. Los pergaminos solo se pueden usar para aumentar el nivel de daño máximo.",
		"Pergamino de Daño",
		"Tiene {0} pergamino(s). ¿Le gustaría usar 1 pergamino para aumentar el nivel de daño a 10?",
		"No tiene ningún pergamino. Los pergaminos solo se pueden usar para aumentar el nivel de daño.",
		"Pergamino de Salud Máxima",
		"Tiene {0} pergamino(s). ¿Le gustaría usar 1 pergamino para aumentar el nivel de salud máxima a 5?",
		"No tiene ningún pergamino. Los pergaminos solo se pueden usar para aumentar el nivel de salud máxima.",
		"Pergamino de Salud",
		"Tiene {0} pergamino(s). ¿Le gustaría usar 1 pergamino para aumentar el nivel de salud a 10?",
		"No tiene ningún pergamino. Los pergaminos solo se pueden usar para aumentar el nivel de salud.",
		"No tiene ningún pergamino. Puede conseguir pergaminos al jugar a Asalto.",
		"Usar",
		"El nivel del daño ya estáal límite.",
		"Use el Pergamino del Daño Máximo Abrumador para aumentar el daño por encima del límite.",
		"El nivel de la salud ya estáal límite.",
		"Use el Pergamino de la Salud Máxima Abrumadora para aumentar la salud por encima del límite.",
		
		"¡Coliseo Desbloqueado!",
		"¡Asalto Desbloqueado!",
		"Equipo",
		"Espera",
		"Bloqueado",
		"Honor",
		"Honor",
		"Medalla",
		"Medallas",
		"El Coliseo y el Asalto están preparados.",
		"Los Héroes de Hoy",
		"+100% de bonus de daño hoy en el Coliseo y en el Asalto.",
		"Necesita 3 héroes en su equipo para comenzar la batalla.",
		"{0} héroe está descansando.",
		"{0} héroes están descansando.",
		"¿Quiere recuperar al héroe inmediatamente?",
		"¿Quiere recuperar a los héroes inmediatamente?",
		"V I C T O R I A",
		"Resultado del Coliseo",
		"Carta de Convocar Recibidas.",
		"Cartas de Convocar Recibidas.",
		"¡Ha coleccionado {0} cartas!",
		"+{0} de honor recibido.",
		"+{0} de honor recibido.",
		"¡Bonus al Azar!",
		"Pergamino",
		"Gema",
		"+{0} medalla recibida.",
		"+{0} medallas recibida.",
		"Necesita {0} carta más.",
		"Necesita {0} cartas más.",
		"Ya ha recogido todas las cartas de {0}.",
		"Ya ha recogido todas las cartas de héroes.",
		"Pulse aquí para seleccionar un héroe. Puede ver a los otros héroes arrastrándolos aquí.",
		"Pulse aquí para abrir su Lista de Artefactos. Los Artefactos se pueden obtener a través de las batallas, y estos producen efectos sobre los héroes que tiene.",
		"Pulse aquí para abrir la Pantalla de Mejoras. Puede mejorar a sus héroes para prepararlos para las batallas.",
		"Pulse aquí para seleccionar un artefacto. Puede ver los detalles del artefacto seleccionado.",
		"Pulse aquí para seleccionar el atributo a mejorar.",
		"Pulse aquí para mejorar la estadística. Los créditos requeridos se pueden obtener a través de las batallas.",
		"Pulse aquí para comenzar la batalla. ¡Pulse ahora!",
		"Aquí están los héroes que ha seleccionado para su equipo. Pulse sobre un héroe para eliminarlo de su equipo.",
		"Aquí están los héroes preparados para la batalla. Pulse sobre un héroe para añadirlo a su equipo.",
		"Pulse aquí para añadir o eliminar al héroe seleccionado.",
		"Pulse aquí para comenzar la batalla. Debe tener 3 héroes en el equipo.",
		"En el Coliseo, luchará contra otros héroes.",
		"A diferencia de los monstruos, los héroes enemigos pueden usar las habilidades de héroe contra su héroe. Las habilidades del enemigo se pueden neutralizar con ciertas habilidades de héroe.",
		"Pulse aquí para cambiar de héroe. Los héroes que están esperando también recuperarán las habilidades.",
		"En el Asalto, luchará contra monstruos jefes legendarios.",
		"Los monstruos jefes legendarios pueden usar 3 habilidades diferentes. Puede neutralizar sus habilidades usando ciertas habilidades de héroe.",
		"Pulse aquí para cambiar de héroe. Los héroes que están esperando también recuperarán las habilidades.",
		"[ ! ] Puede continuar sus batallas en Asalto. Los monstruos jefes legendarios no recuperarán su salud por día, así que puede desafiarlos más de una vez por día.",
		"¡Ha aumentado el Nivel de Daño Máximo!",
		"El Nivel de Daño ha aumentado a 10.",
		"¡Ha aumentado el Nivel de Salud Máxima!",
		"El Nivel de Salud ha aumentado a 10!",
		"O pulse sobre la pantalla con fuerza para contraatacar.",
		
		"Paquete Inicial",
		"Paquete Ilimitado",
		"Paquete Dominador",
		"Paquete\nInicial",
		"Paquete\nIlimitado",
		"Paquete\nDominador",
		"1. Consigue 200 Gemas\n(+ 185% bonus)\n\n2. + Elimina los Anuncios\n\n3. + Consigue 3 Artefactos",
		"1. Consigue 1000 Gemas\n(+ 105% bonus)\n\n2. + Elimina los Anuncios\n\n3. + Consigue Corazones Ilimitados\n4. + Desbloquea 5 Ranuras de Artefactos",
		"1. Consigue 6000 Gemas\n(+ 90% bonus)\n\n2. + Elimina los Anuncios\n\n3. + Consigue 6 Pergaminos de Nivel\n\n4. + Consigue 12 Pergaminos de Dominar",
		"Comprar",
		"Cerrar",
		"No mostrar de nuevo",
		"{0} Comprado.",
		
		"El heroe de hoy se puede conseguir",
		"todos los Heroes",
		"1. Consigue 200 Gemas\n(+ 185% bonus)\n\n2. + Consigue 3 Artefactos",
		"1. Consigue 2000 Gemas\n(+ 400% bonus)\n\n2. + Desbloquea 5 Ranuras de Artefactos",
		"1. Consigue 6000 Gemas\n(+ 90% bonus)\n\n2. + Consigue 6 Pergaminos de Nivel\n\n3. + Consigue 12 Pergaminos de Dominar"
	};
}
